/*
 * Struct holding a pinch reading as a delta scale and an accumulated scale, both floats.
 */
namespace DPCommon
{
	public struct DPPinchResult
	{
		public float deltaScale;
		public float accumulatedScale;
	}
}
