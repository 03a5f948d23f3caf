/*
 * Declares five drag modes: move or rotate, each by transform or by physics, plus Idle at value 4.
 */
namespace DPCommon
{
	public enum DPDragModeType
	{
		MoveTransform,
		MovePhysics,
		RotateTransform,
		RotatePhysics,
		Idle
	}
}
