/*
 * Interface that exposes a sorting layer value and an order within that layer, both as ints.
 */
namespace DPCommon
{
	public interface IDPRaycastReceiverSortingProxy
	{
		int GetSortingLayerValue ();
		int GetOrderInLayer ();
	}
}
