/*
 * Pairs a Left/Right direction enum with a struct holding one rotation reading: the direction,
 * rotateValocity, a delta angle and an accumulated angle.
 */
namespace DPCommon
{
	public enum RotateDirection
	{
		Left,
		Right
	}

	public struct DPFingerRotateResult
	{
		public RotateDirection rotateDirection;
		public float rotateValocity;

		public float deltaAngle;
		public float accumulatedAngle;
	}
}
