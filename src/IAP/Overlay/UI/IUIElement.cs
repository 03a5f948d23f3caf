/*
 * Base interface for UI elements, with initialize, show and hide methods.
 */
namespace DRATEREX.IAP.Overlay.UI
{
	public interface IUIElement
	{		
		void Initialize();
		void Show();
		void Hide();
	}
}
