/*
 * Struct holding the elapsed time and the delta time as floats; IPromiseTimer predicates receive
 * it.
 */
namespace DRATEREX.IAP.Promises
{
	public struct TimeData
	{
		public float elapsedTime;
		public float deltaTime;
	}
}
