/*
 * Toy ball types with lowercase member names and explicit values 0 to 3.
 */
namespace DRATEREX.Town.Street
{
	public enum ToyBallType
	{
		panda = 0,
		cat = 1,
		pig = 2,
		star = 3
	}
}
