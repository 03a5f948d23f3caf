/*
 * Defines the base for saveable town items that carry an item id and a saved position, and that
 * keep the sorting of their attach areas in step with their own renderer order. Initialize
 * subscribes to the sorted-renderer controller and registers the item with LocalSceneManager. Each
 * later order change makes the owned attach areas re-sort. Save data is written by GetSaveData and
 * read back by ApplySaveData, and subclasses wrap both calls to add their own fields.
 */
using DPCommon;
using System;
using UnityEngine;
using EasyEditor;

namespace DRATEREX.Town.Core
{
    public class ItemBase : SaveableObjectDynamic
    {
        #region Fields

        [Space(10f)]
        [ReadOnly]
        [SerializeField]
        protected int itemId;

        #endregion Fields

        #region Public Properties

        public int ItemId { get => itemId; set => itemId = value; }

        #endregion Public Properties

        #region Public Method

        /// <summary>
        /// Calls base.Initialize first. The handler is removed and then added, so calling
        /// Initialize more than once still leaves exactly one subscription. The item is announced
        /// to LocalSceneManager only after that.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // listen to order changes
            sortedRendererController.OnControllerUpdated -= HandleOnSortedRendererControllerUpdated;
            sortedRendererController.OnControllerUpdated += HandleOnSortedRendererControllerUpdated;
            LocalSceneManager.Instance.NotifyItemActivated(this);
        }

        public override void SetSortingLayerValueAndOrder(int sortingLayerValue, int sortingOrder)
        {
            // After the base call, maxSortingOrder can only grow to the highest MaxSortingOrder
            // among objects held in attach areas, skipping ActionAreaCombineFood ones. For
            // example, 5 with held objects reporting 7 and 3 becomes 7.
            base.SetSortingLayerValueAndOrder(sortingLayerValue, sortingOrder);
            if (sortedRendererController && ownedAreas != null && ownedAreas.Count > 0)
            {
                for (int i = 0; i < ownedAreas.Count; i++)
                {
                    ActionAreaAttach attachArea = ownedAreas[i] as ActionAreaAttach;
                    if (attachArea != null && (attachArea is ActionAreaCombineFood) == false)
                    {
                        for (int j = 0; j < attachArea.PossessedObjects.Count; j++)
                        {
                            if(maxSortingOrder < attachArea.PossessedObjects[j].MaxSortingOrder)
                            {
                                maxSortingOrder = attachArea.PossessedObjects[j].MaxSortingOrder;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs on each controller update, so every owned attach area recomputes its sorting from
        /// this item's new order.
        /// </summary>
        protected virtual void HandleOnSortedRendererControllerUpdated()
        {
            for (int i = 0; i < ownedAreas.Count; i++)
            {
                if (ownedAreas[i] is ActionAreaAttach)
                {
                    ActionAreaAttach ownedArea = (ActionAreaAttach)ownedAreas[i];
                    ownedArea.UpdateAreaSorting();
                }
            }
        }

        /// <summary>
        /// Base data is applied first. The cast throws InvalidCastException for any save object
        /// that is not an ItemSaveData.
        /// </summary>
        public override void ApplySaveData(SaveData data)
        {
            base.ApplySaveData(data);
            ItemSaveData itemData = (ItemSaveData)data;
            itemId = itemData.ItemId;
            ApplyPositionData(itemData.Position);
        }

        /// <summary>
        /// The item is made a root object before its position is set, and the saved position goes
        /// through CopyChangeZ(0) first.
        /// </summary>
        private void ApplyPositionData(PositionData data)
        {
            transform.parent = null;
            transform.position = data.position.CopyChangeZ(0);
            transform.rotation = data.rotation;
        }


        /// <summary>
        /// Starts from the inherited SaveData and adds the id, the current location id and the
        /// transform's position. Subclasses wrap the returned object in their own save type.
        /// </summary>
        public override SaveData GetSaveData()
        {
            ItemSaveData itemSaveData = new ItemSaveData(SaveData);
            itemSaveData.ItemId = itemId;
            itemSaveData.LocationId = LocationTypeHelper.GetCurrentLocationId();
            itemSaveData.Position = new PositionData(transform);
            return itemSaveData;
        }


        /// <summary>
        /// True only when the given area is one of this item's ownedAreas.
        /// </summary>
        protected virtual bool IsOwnSlot(ActionArea itemSlot)
        {
            return ownedAreas.Contains(itemSlot);
        }

        /// <summary>
        /// Also true when child is this transform itself.
        /// </summary>
        protected bool IsParentOf(Transform child)
        {
            // Transform.IsChildOf also matches descendants at any depth below this item.
            return child.IsChildOf(transform);
        }

        #endregion Public Methods
    }
}
