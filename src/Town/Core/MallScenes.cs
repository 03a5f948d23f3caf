/*
 * Mall scenes with explicit values spaced by 100, from Start 0 through Cinema 600.
 */
namespace DRATEREX.Town.Core
{
	public enum MallScenes
	{
		Start = 0,
		ShoppingMall = 100,
		ClothesStore = 200,
		ToyStore = 300,
		HairSalon = 400,
		PetStore = 500,
		Cinema = 600
	}
}
