/*
 * Interface that loads the UI and delivers IAPViews through a promise.
 */
using DRATEREX.IAP.Promises;

namespace DRATEREX.IAP.Overlay.UI
{
	public interface IUILoader
	{
		IPromise<IAPViews> LoadUI ();
	}
}
