/*
 * Street1 items with explicit values 1 to 3.
 */
namespace DRATEREX.Town.Core
{
	public enum Street1Items
	{
		Car = 1,
		NotUsed = 2,
		BasketBall = 3,
	}
}
