/*
 * Wrap modes with explicit values: ONCE 0, LOOP 1 and PING_PONG 2.
 */
namespace DRATEREX.Town.Core
{
	public enum WrapMode
	{
		ONCE = 0,
		LOOP = 1,
		PING_PONG = 2
	}
}
