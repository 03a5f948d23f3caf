/*
 * Interface with one method that shows a given PopupMessage.
 */
using DRATEREX.IAP.Promises;
using DRATEREX.IAP.Overlay.Data;

namespace DRATEREX.IAP.Overlay.UI
{
	public interface IPopup
	{
		void ShowMessage (PopupMessage message);
	}
}
