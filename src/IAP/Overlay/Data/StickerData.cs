namespace DRATEREX.IAP.Overlay.Data
{
	/// <summary>
	/// What a store sticker shows.
	/// </summary>
	public class StickerData
	{
	}
}
