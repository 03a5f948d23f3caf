/*
 * Two hand sides with explicit values, Left 1 and Right 2; default(AnimalHandSide) is 0, which
 * names no member.
 */
namespace DRATEREX.Town.Core
{
	public enum AnimalHandSide
	{
		Left = 1,
		Right = 2
	}
}
