/*
 * Eight rotation types with implicit values, from Normal at 0 through TableFaceLeft at 7.
 */
namespace DRATEREX.Town.Core
{
	public enum ItemRotationType
	{
		Normal,
		Ground,
		Box,
		LeftHand,
		RightHand,
		Hat,
		TableUpsideDown,
		TableFaceLeft
	}
}
