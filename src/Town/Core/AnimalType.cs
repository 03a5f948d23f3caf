/*
 * Animal types grouped by explicit base values: ZenleTix is 1, adults start at 2, grandparents at
 * 21, children at 41 and human children at 61.
 */
namespace DRATEREX.Town.Core
{
	public enum AnimalType
	{
		ZenleTix = 1,
		
		// ADULTS
		AdultCow = 2,
		/// <summary>
		/// Implicit values continue each group, so AdultDog is 3, AdultElephant 4 and AdultHippo 5.
		/// </summary>
		AdultDog,
		AdultElephant,
		AdultHippo,
		
		// GRANDPARENTS
		GrandparentCat = 21,
		GrandparentCow,
		GrandparentPig,
		GrandparentBear,
		
		// KIDS
		ChildCat = 41,
		ChildMonkey,
		ChildRaccoon,
		
		// HUMAN KIDS
		HumanChildYellowGirl = 61,
		HumanChildYellowBoy,
		HumanChildBlackGirl,
		HumanChildBlackBoy,
		HumanChildWhiteGirl,
		HumanChildWhiteBoy
	}
}
