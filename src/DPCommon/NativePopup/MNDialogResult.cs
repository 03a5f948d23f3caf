/*
 * Six dialog outcomes with implicit values, from YES at 0 through CLOSED at 5.
 */
namespace DPCommon.NativePopup
{
	public enum MNDialogResult
	{
		YES,
		NO,
		RATED,
		REMIND,
		DECLINED,
		CLOSED
	}
}
