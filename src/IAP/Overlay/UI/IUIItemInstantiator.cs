/*
 * Factory interface with a single method that creates an IUIItem.
 */
namespace DRATEREX.IAP.Overlay.UI
{
	public interface IUIItemInstantiator
	{
		IUIItem Instantiate();
	}
}
