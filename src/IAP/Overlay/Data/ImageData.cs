namespace DRATEREX.IAP.Overlay.Data
{
	/// <summary>
	/// An image of the store, as loaded.
	/// </summary>
	public class ImageData
	{
	}
}
