/*
 * Fifteen hair colors with implicit values, from Default at 0 through GreyBrown at 14.
 */
namespace DRATEREX.Town.Core
{
	public enum AnimalHairColorType
	{
		Default,
		Red,
		Blue,
		Green,
		Yellow,
		Orange,
		Purple,
		Black,
		White,
		Grey,
		Blonde,
		RedBrown,
		DarkBrown,
		LightBrown,
		GreyBrown
	}
}
