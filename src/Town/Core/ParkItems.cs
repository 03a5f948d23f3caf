/*
 * Park item types with explicit values 1 to 7; Flower, Book and Chair have the same values 1 to 3
 * as in House2Items.
 */
namespace DRATEREX.Town.Core
{
	public enum ParkItems
	{
		Flower = 1,
		Book = 2,
		Chair = 3,
		DuckFood = 4,
		PicknickBasket = 5,
		PizzaBox = 6,
		ItemFoodIcecreamCone = 7
	}
}
