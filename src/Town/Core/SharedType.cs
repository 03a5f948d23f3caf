/*
 * Shared categories with explicit values spaced by 100, from Animal 100 to ItemHat 600.
 */
namespace DRATEREX.Town.Core
{
	public enum SharedType
	{
		Animal = 100,
		ItemCloth = 200,
		ItemFood = 300,
		ItemGlasses = 400,
		ItemBook = 500,
		ItemHat = 600
	}
}
