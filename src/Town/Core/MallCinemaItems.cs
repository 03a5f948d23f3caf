/*
 * Cinema item types with explicit values 1 to 15. Because each number is explicit, values stay
 * fixed even if members are reordered.
 */
namespace DRATEREX.Town.Core
{
	public enum MallCinemaItems
	{
		PopCorn = 1,
		CottonHead = 2,
		CottonHead2 = 3,
		CotonCandyStick1 = 4,
		CotonCandyStick2 = 5,
		PopCornBox = 6,
		Ticket = 7,
		FilmReelGrey = 8,
		FilmReelBlue = 9,
		FilmReelRed = 10,
		FilmReelOrange = 11,
		FilmReelYellow = 12,
		GreenBox = 13,
		Bolt = 14,
		Sword = 15,
	}

}
