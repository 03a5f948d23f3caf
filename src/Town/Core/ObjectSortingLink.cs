/*
 * Lets a raycast receiver take its sorting values from somewhere else: either another object's
 * IDPRaycastReceiverSortingProxy or a plain Renderer, chosen by sortingLinkType. In the editor,
 * OnValidate clears the reference for the mode not in use and drops a proxy object that lacks the
 * interface. The getters then read the layer and order from whichever link is active. Both the
 * proxy and the DPRaycastReceiver are looked up on first use and cached.
 */
using DPCommon;
using EasyEditor;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class ObjectSortingLink : MonoBehaviour,IDPRaycastReceiverSortingProxy
    {
        protected enum ObjectSortingLinkType
        {
            SortingProxy,
            SortingRenderer
        }

        [SerializeField]
        protected ObjectSortingLinkType sortingLinkType;

        /// <summary>
        /// The Visibility attribute shows this field in the inspector only while the named method
        /// returns true.
        /// </summary>
        [Visibility("IsLinkToSortingProxy")]
        [SerializeField]
        protected GameObject sortingProxyObject;
        protected IDPRaycastReceiverSortingProxy sortingProxy;
        public IDPRaycastReceiverSortingProxy SortingProxy
        {
            get
            {
                // Looked up once and cached. The lookup needs sortingProxyObject to be assigned.
                if (sortingProxy == null)
                    sortingProxy = sortingProxyObject.GetComponent<IDPRaycastReceiverSortingProxy>();
                return sortingProxy;
            }
        }

        [Visibility("IsLinkToSortingRenderer")]
        [SerializeField]
        protected Renderer linkedSortingRenderer;

        protected DPRaycastReceiver raycastReceiver;
        public DPRaycastReceiver RaycastReceiver
        {
            get
            {
                if (raycastReceiver == null)
                    raycastReceiver = GetComponent<DPRaycastReceiver>();
                return raycastReceiver;
            }
        }

        /// <summary>
        /// Editor callback that keeps only the reference for the chosen mode, so switching modes
        /// throws away the other mode's assignment.
        /// </summary>
        protected virtual void OnValidate()
        {
            switch (sortingLinkType)
            {
                case ObjectSortingLinkType.SortingProxy:
                    ValidateLinkedSortingProxy();
                    linkedSortingRenderer = null;
                    break;
                case ObjectSortingLinkType.SortingRenderer:
                    sortingProxyObject = null;
                    break;
                default:
                    break;
            }
        }

        protected virtual void ValidateLinkedSortingProxy()
        {
            // When the assigned object does not implement the interface, the reference is cleared
            // and an error is logged, so the object is not kept as a link.
            if (sortingProxyObject != null)
            {
                sortingProxy =sortingProxyObject.GetComponent<IDPRaycastReceiverSortingProxy>();
                if (sortingProxy == null)
                {
                    sortingProxyObject = null;
                    Debug.LogError("Linked object has to implement " + (typeof(IDPRaycastReceiverSortingProxy).Name)+".");
                }
            }
        }

        public bool IsLinkToSortingProxy()
        {
            return sortingLinkType == ObjectSortingLinkType.SortingProxy;
        }
        public bool IsLinkToSortingRenderer()
        {
            return sortingLinkType == ObjectSortingLinkType.SortingRenderer;
        }

        public virtual int GetSortingLayerValue()
        {
            // Any mode not handled in the switch returns layer value 0. In renderer mode, the
            // renderer's layer ID is turned into its layer value, so both modes return the same
            // kind of number.
            int sortingLayerValue = 0;
            switch (sortingLinkType)
            {
                case ObjectSortingLinkType.SortingProxy:
                    sortingLayerValue = SortingProxy.GetSortingLayerValue();
                    break;
                case ObjectSortingLinkType.SortingRenderer:
                    sortingLayerValue = SortingLayer.GetLayerValueFromID(linkedSortingRenderer.sortingLayerID);
                    break;
                default:
                    break;
            }
            return sortingLayerValue;
        }

        public virtual int GetOrderInLayer()
        {
            // Renderer mode returns the renderer's sortingOrder unchanged; no offset is added.
            int orderInLayer = 0;
            switch (sortingLinkType)
            {
                case ObjectSortingLinkType.SortingProxy:
                    orderInLayer = SortingProxy.GetOrderInLayer();
                    break;
                case ObjectSortingLinkType.SortingRenderer:
                    orderInLayer = linkedSortingRenderer.sortingOrder;
                    break;
                default:
                    break;
            }
            return orderInLayer;
        }
    }
}
