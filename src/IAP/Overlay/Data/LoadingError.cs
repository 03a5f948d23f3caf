/*
 * Loading errors with explicit values: None is 0, and the three error codes take 1 to 3.
 */
namespace DRATEREX.IAP.Overlay.Data
{
	public enum LoadingError
	{
		None = 0,
		CacheError = 1,
		DifferentCacheVersion = 2,
		CannotConnect = 3
	}
}
