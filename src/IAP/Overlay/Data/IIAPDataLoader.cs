/*
 * Interface for IAPBackendData: a cache check, promise-based cache load and save, and an internet
 * load that takes a module proxy and a forceRefresh flag defaulting to false.
 */
using DRATEREX.IAP.Promises;

namespace DRATEREX.IAP.Overlay.Data
{
	public interface IIAPDataLoader
	{
		bool HasDataCached { get; }
		IPromise<BackendDataLoadingResult> LoadFromCache();
		IPromise SaveToCache(IAPBackendData data);
		IPromise<BackendDataLoadingResult> LoadFromInternet(IDPBaseProxy moduleProxy, bool forceRefresh = false);
	}
}
