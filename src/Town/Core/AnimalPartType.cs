/*
 * Five body part types with implicit values, from Arm at 0 through Hair at 4.
 */
namespace DRATEREX.Town.Core
{
	public enum AnimalPartType
	{
		Arm,
		Leg,
		Body,
		Head,
		Hair
	}
}
