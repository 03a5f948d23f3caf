/*
 * Interface that opens an unlockable and reports a boolean age-verification result through a
 * callback, and can also force it closed.
 */
using System;

namespace DRATEREX.IAP.Overlay.UI
{
	public interface ILocker
	{
		void OpenUnlockable (Action<bool> onAgeVerificationResult);
		void ForceClose ();
	}
}
