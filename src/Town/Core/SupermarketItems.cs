/*
 * Supermarket item types with explicit values 1 to 31. Flower, Book and Chair hold 1 to 3, as they
 * do in the house, park, post office and restaurant item enums.
 */
namespace DRATEREX.Town.Core
{
	public enum SupermarketItems
	{
		Flower = 1,
		Book = 2,
		Chair = 3,
		ShoppingBasket = 4,
		ShoppingCart = 5,
		FoodPlate = 6,
		BreadBasket = 7,
		ToyBall = 8,
		/// <summary>
		/// Water is 9 and Milk is 10 here, but 27 and 26 in FoodItemTypes, so the values do not
		/// carry over between the two enums.
		/// </summary>
		Water = 9,
		Milk = 10,
		MilkChocolate = 11,
		MilkStrawberry = 12,
		JuiceBanana = 13,
		JuiceBlackberry = 14,
		JuiceOrange = 15,
		SodaBlue = 16,
		SodaGreen = 17,
		SodaRed = 18,
		WashingPowder = 19,
		ToiletPaper = 20,
		Toothpaste = 21,
		ShanpooYellow = 22,
		ShanpooGreen = 23,
		ToothbrushPink = 24,
		ToothbrushBlue = 25,
		ToothbrushYellow = 26,
		BabyShoppingCart = 27,
		Money = 28,
		CoffeePot = 29,
		CoffeeCup = 30,
		FlowerVase = 31
	}
}
