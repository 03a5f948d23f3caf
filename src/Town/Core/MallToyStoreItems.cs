/*
 * Toy store item types with explicit values that run 1 to 62 without gaps.
 */
namespace DRATEREX.Town.Core
{
	public enum MallToyStoreItems
	{
		ToyStoreBasket = 1,
		Ship = 2,
		BabyPacifier = 3,
		BabyRattle = 4,
		BrickPink = 5,
		BrickRed = 6,
		BrickYellow = 7,
		BrickOrange = 8,
		BrickBlue = 9,
		BrickGreen = 10,
		BlockA = 11,
		BlockB = 12,
		BlockC = 13,
		ToyDuck = 14,
		ToyHippo = 15,
		ToyPig = 16,
		ToyFrog = 17,
		ToyElephant = 18,
		ToyBee = 19,
		ToyPenguin = 20,
		ToyBear = 21,
		ToyPuffer = 22,
		ToyFox = 23,
		RubberDucky = 24,
		/// <summary>
		/// The instruments here use toy store numbers, so Bongo is 25 and Cello 26 rather than
		/// their InstrumentType values 100 and 101.
		/// </summary>
		Bongo = 25,
		Cello = 26,
		Glockenspiel = 27,
		Guitar = 28,
		Trumpet = 29,
		ToyCar = 30,
		/// <summary>
		/// GoldenViolin is 31 here but 105 in InstrumentType.
		/// </summary>
		GoldenViolin = 31,
		GoldenViolinPart = 32,
		GlockenspielStick = 33,
		ToyArrow = 34,
		ToyBow = 35,
		ToyRobot = 36,
		StackingTubeStick = 37,
		ToyCarBlue = 38,
		ToyCarRed = 39,
		ToyEggBall = 40,
		StackingTubeRed = 41,
		StackingTubeBlue = 42,
		StackingTubeGreen = 43,
		StackingTubeYellow = 44,
		Tennis = 45,

		/// <summary>
		/// The boxes continue the run at 46 to 48, and the small houses and later items take 49 to
		/// 62.
		/// </summary>
		ToyStoreBoxRosy = 46,
		ToyStoreBoxPink = 47,
		ToyStoreBoxGreen = 48,

		SmallHouse_01 = 49,
		SmallHouse_02 = 50,
		SmallHouse_03 = 51,
		SmallHouse_04 = 52,
		SmallHouse_05 = 53,
		SmallHouse_06 = 54,
		SmallTree = 55,
		BigToyBear = 56,
		ToySoldier = 57,
		ToyUFO = 58,
		LetterBox = 59,
		Cane = 60,
		Bouquet = 61,
		Scepter = 62
	}
}
