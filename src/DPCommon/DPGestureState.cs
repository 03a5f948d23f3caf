/*
 * Lists five gesture states with implicit values, from Idle at 0 through Recognized at 4.
 */
namespace DPCommon
{
	public enum DPGestureState
	{
		Idle,
		Began,
		FailedOrEnded,
		RecognizedAndStillRecognizing,
		Recognized
	}
}
