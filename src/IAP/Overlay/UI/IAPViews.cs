namespace DRATEREX.IAP.Overlay.UI
{
	/// <summary>
	/// The store's loaded views.
	/// </summary>
	public class IAPViews
	{
	}
}
