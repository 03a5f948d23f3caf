/*
 * IAP item types: None is -1, street items take implicit values 0 to 4, and mall items run from
 * 100 to 109.
 */
namespace DRATEREX.Town.Core
{
	public enum IAPItemType
	{
		None = -1,
		
		StreetSupermarket,
		StreetPark,
		StreetBundle01,
		StreetRestaurant,
		StreetBundle02,
		
		MallClothingStore = 100,
		MallPetShop,
		MallCinema,
		MallHairSalon,
		MallCostumes,
		MallInstruments,
		MallStorePack01,
		MallStorePack02,
		MallCostumeAndInstrumentPack,
		MallBundle01
	}
}
