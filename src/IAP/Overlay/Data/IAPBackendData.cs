namespace DRATEREX.IAP.Overlay.Data
{
	/// <summary>
	/// The store's data as the backend sends it.
	/// </summary>
	public class IAPBackendData
	{
	}
}
