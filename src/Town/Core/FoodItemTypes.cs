/*
 * Food item types. Basic foods take explicit values 1 to 30, and further items continue implicitly
 * from 31. Recipes run from 100 to 126, and CottonHead is 127.
 */
namespace DRATEREX.Town.Core
{
	public enum FoodItemTypes
	{
		Rice = 1,
		Pasta = 2,
		Tomato = 3,
		Cheese = 4,
		Wrap = 5,
		Lettuce = 6,
		Bread = 7,
		Potato = 8,
		Egg = 9,
		Spinach = 10,
		Cauliflower = 11,
		Mushroom = 12,
		Tofu = 13,
		Broccoli = 14,
		Chocolate = 15,
		Orange = 16,
		Banana = 17,
		Apple = 18,
		Watermelon = 19,
		Grapes = 20,
		Cake = 21,
		Candy = 22,
		Cookie = 23,
		Pie = 24,
		Donut = 25,
		Milk = 26,
		Water = 27,
		Fruitjuice = 28,
		Sodacan = 29,
		IceCream = 30,
		/// <summary>
		/// The values continue from IceCream 30: IceCreamBall 31, IceCreamCone 32, PetFoodWrapped
		/// 33, PetFoodUnWrapped 34, Popcorn 35 and PetMedicineBottle 36. Inserting a member in this
		/// run shifts every later implicit value up to the recipes.
		/// </summary>
		IceCreamBall,
		IceCreamCone,
		PetFoodWrapped,
		PetFoodUnWrapped,
		Popcorn,
		PetMedicineBottle,
		// RECIPES
		BreadWithFriedEgg = 100,
		BroccoliCheeseStuffedMushroomCaps = 101,
		BroccoliWithCheeseCasserole = 102,
		BrownRiceWithMushroom = 103,
		Burrito = 104,
		CauliflowerBroccoliBalls = 105,
		CauliflowerCheeseOcenDish = 106,
		CauliflowerStampot = 107,
		CheeseCroissant = 108,
		FriedRice = 109,
		MacAndCheese = 110,
		Murtabak = 111,
		MushroomSpinachQuiche = 112,
		PastaBolognese = 113,
		Pizza = 114,
		PotatoAndEggSalad = 115,
		PotatoSpinachPancakes = 116,
		RoundBreadSandwich = 117,
		ShiitakeMushroomLettuceWraps = 118,
		SpaghettiWithTofuMeatballs = 119,
		SpanishPoachedEggsInTomatoSauce = 120,
		SpinachOmelet = 121,
		SpinachPasta = 122,
		TofuBurger = 123,
		TofuCurry = 124,
		TofuTacos = 125,
		VeggieSalad = 126,

		CottonHead = 127,
	}
}
