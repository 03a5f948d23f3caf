/*
 * Two seasons with implicit values, Normal 0 and Halloween 1.
 */
namespace DRATEREX.Town.Core
{
	public enum TownSeason
	{
		Normal,
		Halloween
	}
}
