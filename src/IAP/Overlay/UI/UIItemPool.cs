namespace DRATEREX.IAP.Overlay.UI
{
	/// <summary>
	/// The reusable item views of the store.
	/// </summary>
	public class UIItemPool
	{
	}
}
