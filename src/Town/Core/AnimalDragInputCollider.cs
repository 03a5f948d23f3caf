/*
 * Forwards sorting-layer reads and writes from this object to a serialized parent Animal, so a
 * collider placed deeper in the hierarchy sorts as that animal does. With no parent set, setting
 * does nothing and both getters return 0.
 */
using UnityEngine;
using DPCommon;


namespace DRATEREX.Town.Core
{
    // account for the fact that the animals colliders can be grandchildren of it
    public class AnimalDragInputCollider : MonoBehaviour, ISortingProxy, ICameraBlocker, IDPRaycastReceiverSortingProxy
    {
        /// <summary>
        /// Tested with Unity's object truthiness before every forwarded call.
        /// </summary>
        [SerializeField] private Animal parentAnimal;

        public void SetSortingLayerValueAndOrder( int sortingLayerValue, int sortingOrder )
        {
            if( parentAnimal )
            {
                parentAnimal.SetSortingLayerValueAndOrder( sortingLayerValue, sortingOrder );
            }
        }

        public int GetSortingLayerValue()
        {
            if( parentAnimal )
            {
                return parentAnimal.GetSortingLayerValue();
            }
            return 0;
        }

        public int GetOrderInLayer()
        {
            if( parentAnimal )
            {
                return parentAnimal.GetOrderInLayer();
            }
            return 0;
        }
    }
}
