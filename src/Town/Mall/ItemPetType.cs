/*
 * Pet types with explicit values grouped by tens: birds from 1, cats from 11, dogs from 21,
 * hamsters from 31 and lizards from 41.
 */
namespace DRATEREX.Town.Mall
{
	public enum ItemPetType
	{
		Bird01 = 1,
		Bird02 = 2,
		Bird03 = 3,
		Cat01 = 11,
		Cat02 = 12,
		Cat03 = 13,
		Cat04 = 14,
		Dog01 = 21,
		Dog02 = 22,
		Dog03 = 23,
		Dog04 = 24,
		Hamster01 = 31,
		Hamster02 = 32,
		Lizard01 = 41,
		Lizard02 = 42,
	}
}
