/*
 * Post office items with explicit values 1 to 3.
 */
namespace DRATEREX.Town.Core
{
	public enum PostofficeItems
	{
		Flower = 1,
		Book = 2,
		Chair = 3,
	}
}
