/*
 * Base view interface: show, hide, initialize, attach an IUIController, and enable or disable
 * interaction.
 */
namespace DRATEREX.IAP.Overlay.UI
{
	public interface IUIView
	{
		void Show();
		void Hide();
		void SetController (IUIController controller);
		void Initialize();
		void EnableInteraction();
		void DisableInteraction();
	}
}
