/*
 * Game areas with explicit values spaced by 10000: Shared 0, Street 10000 and Mall 20000.
 */
namespace DRATEREX.Town.Core
{
	public enum Games
	{
		Shared = 0,
		Street = 10000,
		Mall = 20000
	}
}
