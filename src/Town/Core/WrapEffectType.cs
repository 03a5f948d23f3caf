/*
 * Wrap effect types with explicit values 0 to 4.
 */
namespace DRATEREX.Town.Core
{
	public enum WrapEffectType
	{
		TakeAwayBox = 0,
		ShoppingMallGiftBlue = 1,
		ShoppingMallGiftGreen = 2,
		ShoppingMallGiftOrange = 3,
		ShoppingMallGiftYellow = 4
	}
}
