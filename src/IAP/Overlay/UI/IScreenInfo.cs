/*
 * Interface that answers whether the screen is covered and whether it is in landscape.
 */
namespace DRATEREX.IAP.Overlay.UI
{
	public interface IScreenInfo
	{
		bool IsScreenCovered ();
		bool IsLandscape ();
	}
}
