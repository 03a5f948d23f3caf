/*
 * Cross-promotion actions: Show 0 through AnimatedOut 3 implicitly, plus None at -1.
 */
namespace DRATEREX.Town.Mall
{
	public enum CrosspromotionAction
	{
		Show,
		Hide,
		AnimateIn,
		AnimatedOut,
		None = -1
	}
}
