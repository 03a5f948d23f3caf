/*
 * Extends IUIElement with StickerData that can be both read and written.
 */
using DRATEREX.IAP.Overlay.Data;

namespace DRATEREX.IAP.Overlay.UI
{
	public interface IUISticker : IUIElement
	{
		StickerData StickerData { get; set; }
	}
}
