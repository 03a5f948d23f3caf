namespace DRATEREX.IAP.Overlay.Data
{
	/// <summary>
	/// What loading the store's data gave.
	/// </summary>
	public class BackendDataLoadingResult
	{
	}
}
