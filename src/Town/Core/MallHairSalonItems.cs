/*
 * Hair salon item types with explicit values 1 to 10.
 */
namespace DRATEREX.Town.Core
{
	public enum MallHairSalonItems
	{
		HairSpray = 1,
		HairScissors = 2,
		Towel = 3,
		BottleSpray = 4,
		HairComb = 5,
		ElectricShaver = 6,
		HairDryer = 7,
		Scissors = 8,
		PottedPlant = 9,
		PottedPlant2 = 10,
	}
}
