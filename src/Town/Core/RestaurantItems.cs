/*
 * Restaurant item types with explicit values 1 to 9.
 */
namespace DRATEREX.Town.Core
{
	public enum RestaurantItems
	{
		Flower = 1,
		Book = 2,
		Chair = 3,
		Violin = 4,
		ViolinPart = 5,
		CookingPan1 = 6,
		CookingPan2 = 7,
		CookingPan1Top = 8,
		PottedPlant = 9,
	}
}
