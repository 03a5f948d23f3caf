/*
 * PlucheToyType values, explicit from Chicken 0 through Cuddlefish 9.
 */
namespace DRATEREX.Town.Mall
{
	public enum PlucheToyType
	{
		Chicken = 0,
		Frog = 1,
		Pinguin = 2,
		Elephant = 3,
		Hippo = 4,
		Pig = 5,
		Fox = 6,
		Bee = 7,
		Bear = 8,
		Cuddlefish = 9,
	}
}
