/*
 * Pet store item types with explicit values 1 to 26, each one distinct.
 */
namespace DRATEREX.Town.Core
{
	public enum MallPetStoreItems
	{
		Pet = 1,
		PetPoop = 2,
		PetNecklace = 3,
		PetCarrier = 4,
		PetBeds = 5,
		PetFood = 6,
		PetToyBone = 7,
		WoolBall = 8,
		BubbleBlower = 9,
		PetComb = 10,
		PetBrush = 11,
		PetHairDryer = 12,
		PetToyFrisbee = 13,
		PetToyCarrot = 14,
		PetFeatherToy = 15,
		/// <summary>
		/// PetMedicineBottle is 16 here but 36 in FoodItemTypes, so the two enums do not share
		/// values.
		/// </summary>
		PetMedicineBottle = 16,
		PetSyringe = 17,
		PetMedicineBag = 18,
		PetMilkBottle = 19,
		PetToyThermometer = 20,
		PetFoodBowlBlue = 21,
		PetFoodBowlRed = 22,
		PetFoodBowlGreen = 23,
		PetStoreShoppingBasket = 24,
		PetPoopShovel = 25,
		PetToyMouse = 26,
	}
}
