/*
 * Book and magazine item types with explicit values 1 to 12, numbered in declaration order rather
 * than grouped by kind.
 */
namespace DRATEREX.Town.Core
{
	public enum BookItemTypes
	{
		Books01 = 1,
		Books02 = 2,
		Books03 = 3,
		Books04 = 4,
		Magazine01 = 5,
		Magazine02 = 6,
		Magazine03 = 7,
		Newspaper01 = 8,
		Books05 = 9,
		Books06 = 10,
		Magazine04 = 11,
		Magazine05 = 12,
		
	}
}
