/*
 * Callback interface with one method for a failed unlock and one for a successful unlock.
 */
namespace DRATEREX.IAP.Overlay.UI
{
	public interface IIAPLockListener
	{
		void DoOnUnlockingFailed ();
		void DoOnUnlockingSucceeded ();
	}
}
