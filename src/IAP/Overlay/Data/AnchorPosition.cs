/*
 * Four anchor corners in clockwise order, from TopLeft at 0 to BottomLeft at 3.
 */
namespace DRATEREX.IAP.Overlay.Data
{
	public enum AnchorPosition
	{
		TopLeft,
		TopRight,
		BottomRight,
		BottomLeft
	}
}
