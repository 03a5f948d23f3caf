/*
 * Two item sizes with implicit values, Small at 0 and Large at 1.
 */
namespace DRATEREX.IAP.Overlay.Data
{
	public enum ItemSize
	{
		Small,
		Large
	}
}
