/*
 * Shopping mall item types with explicit values 1 to 5.
 */
namespace DRATEREX.Town.Core
{
	public enum MallShoppingMallItems
	{
		WrappingPaper = 1,
		CameraPicture = 2,
		PlucheToy = 3,
		SodaCup = 4,
		Pallet = 5
	}
}
