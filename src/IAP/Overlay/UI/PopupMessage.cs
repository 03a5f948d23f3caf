/*
 * Five popup messages with implicit values, from LoadDataNoInternet at 0 through
 * IAPDisabledOnDevice at 4.
 */
namespace DRATEREX.IAP.Overlay.UI
{
	public enum PopupMessage
	{
		LoadDataNoInternet,
		BuyItemNoInternet,
		RestoreFailed,
		SetupFailed,
		IAPDisabledOnDevice
	}
}
