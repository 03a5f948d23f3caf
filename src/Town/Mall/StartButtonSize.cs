/*
 * Three start button sizes with implicit values: Normal 0, FullScreen 1 and None 2.
 */
namespace DRATEREX.Town.Mall
{
	public enum StartButtonSize
	{
		Normal, FullScreen, None
	}
}
