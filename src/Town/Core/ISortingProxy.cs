/*
 * Extends the raycast sorting proxy with a setter for the sorting layer value and the sorting
 * order.
 */
using DPCommon;

namespace DRATEREX.Town.Core
{
	public interface ISortingProxy : IDPRaycastReceiverSortingProxy
	{
		void SetSortingLayerValueAndOrder(int sortingLayerValue, int sortingOrder);
	}
}
