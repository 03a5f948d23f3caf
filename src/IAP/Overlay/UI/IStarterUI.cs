/*
 * Extends IUIView with a shop button and methods to show or hide an exclamation point.
 */
namespace DRATEREX.IAP.Overlay.UI
{
	public interface IStarterUI : IUIView
	{
		IUIButton ShopButton { get; }

		void DisplayExclamationPoint();
		void HideExclamationPoint();
	}
}
