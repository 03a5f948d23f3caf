/*
 * Interface that receives the IUIButton that was clicked; IUIView.SetController takes an instance
 * of it.
 */
namespace DRATEREX.IAP.Overlay.UI
{
	public interface IUIController
	{
		void ButtonClicked (IUIButton button);
	}
}
