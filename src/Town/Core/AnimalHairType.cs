/*
 * Hair types with implicit values: Default is 0, Bald is 1, and HairStyle1 to HairStyle15 take 2
 * to 16.
 */
namespace DRATEREX.Town.Core
{
	public enum AnimalHairType
	{
		Default,
		Bald,
		HairStyle1,
		HairStyle2,
		HairStyle3,
		HairStyle4,
		HairStyle5,
		HairStyle6,
		HairStyle7,
		HairStyle8,
		HairStyle9,
		HairStyle10,
		HairStyle11,
		HairStyle12,
		HairStyle13,
		HairStyle14,
		HairStyle15
	}
}
