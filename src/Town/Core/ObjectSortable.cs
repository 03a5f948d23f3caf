/*
 * Hands sorting requests to a SortedRendererController. Setting passes a layer and a relative
 * order to the controller, and reading returns the controller's top layer and order.
 */
using UnityEngine;
using DPCommon;

namespace DRATEREX.Town.Core
{
    public class ObjectSortable : MonoBehaviour, IInitializeable, ISortingProxy, IDPRaycastReceiverSortingProxy
    {
        [SerializeField]
        protected SortedRendererController sortedRendererController;

        public virtual void Initialize()
        {
            // When the controller is missing, only an error is logged. The sorting methods below
            // then use the field without a null check, so it has to be assigned.
            if (sortedRendererController != null)
                sortedRendererController.Initialize();
            else
                Debug.LogError("ObjectSortable: no sortedRendererController assigned on " + gameObject.name, this);
        }

        public virtual void SetSortingLayerValueAndOrder(int sortingLayerValue, int sortingOrder)
        {
            sortedRendererController.SetSortingLayerAndRelativeSortingOrder(sortingLayerValue, sortingOrder);
        }

        /// <summary>
        /// Reports the top of the controller's range, as ObjectTappable does.
        /// </summary>
        public virtual int GetSortingLayerValue()
        {
            return sortedRendererController.GetTopSortingLayerValue();
        }

        public virtual int GetOrderInLayer()
        {
            return sortedRendererController.GetTopOrderInLayer();
        }
    }
}
