/*
 * Struct holding a twist reading as a delta angle and an accumulated angle, both floats.
 */
namespace DPCommon
{
	public struct DPTwistResult
	{
		public float deltaAngle;
		public float accumulatedAngle;
	}
}
