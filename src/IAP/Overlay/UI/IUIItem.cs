/*
 * Extends IUIElement for one store item. It carries an ID, a read-only size, title and description
 * labels, buy and video buttons, an image, a sticker, a placement, a greyed-out flag, recycling,
 * and a method to show the video button.
 */
using DRATEREX.IAP.Overlay.Data;

namespace DRATEREX.IAP.Overlay.UI
{
	public interface IUIItem : IUIElement
	{
		string ID { get; set; }
		ItemSize ItemSize { get; }
		IUILabel Title { get; }
		IUILabel Description { get; }
		IUIButton BuyButton { get; }
		IUIButton VideoButton { get; }
		IUIImage Image { get; }
		IUISticker Sticker { get; }
		/// <summary>
		/// This property is set-only, so the placement cannot be read back through this interface.
		/// </summary>
		ItemPlacement Placement { set; }
		bool GreyedOut { get; set; }

		void Recycle();
		void ShowVideoButton();
	}
}
