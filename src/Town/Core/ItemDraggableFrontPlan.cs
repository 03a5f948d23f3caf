/*
 * Moves dragged items under a front-plan transform and gives each one a sorting order on the
 * front-plan layer, so items dragged at the same time do not overlap. Items registered here report
 * drag start and end; the plan keeps the items currently dragged in drag-start order and renumbers
 * them when one ends. Initialize must run before GetInstance returns this object.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    // Put item draggable on front plan and set different sorting orders when dragging
    public class ItemDraggableFrontPlan : MonoBehaviour, IInitializeable
    {
        // Singleton
        private static ItemDraggableFrontPlan instance;

        // Settings
        [SerializeField] private Transform frontPlanTransform;

        // Member variables
        private int frontPlanLayerValue;
        private const int frontPlanNonOverlappingLevelDistance = 2;
        /// <summary>
        /// Caps the order level before it is multiplied by 70, so the highest sorting order is 466
        /// × 70 = 32620.
        /// </summary>
        private const int frontPlanAvailableSortingOrderLevelCount = 466;

        private List<ItemDraggable> itemDraggables = new List<ItemDraggable>();
        private List<ItemDraggable> itemDraggablesInUse = new List<ItemDraggable>();

        // Public methods
        public static ItemDraggableFrontPlan GetInstance()
        {
            return instance;
        }

        public void Initialize()
        {
            frontPlanLayerValue = SortingLayer.GetLayerValueFromName(SortedRendererStaticValues.SortingLayerFrontPlan);
            instance = this;
        }

        public void RegisterItemDraggable(ItemDraggable itemDraggable)
        {
            itemDraggable.OnItemDragStart -= HandleOnItemDragStart;
            itemDraggable.OnItemDragStart += HandleOnItemDragStart;

            itemDraggable.OnItemDragEnd -= HandleOnItemDragEnd;
            itemDraggable.OnItemDragEnd += HandleOnItemDragEnd;

            if (!itemDraggables.Contains(itemDraggable))
            {
                itemDraggables.Add(itemDraggable);
            }
        }

        public void DeregisterItemDraggable(ItemDraggable itemDraggable)
        {
            itemDraggable.OnItemDragStart -= HandleOnItemDragStart;
            itemDraggable.OnItemDragEnd -= HandleOnItemDragEnd;

            if (itemDraggables.Contains(itemDraggable))
            {
                itemDraggables.Remove(itemDraggable);
            }

            // Its drag end no longer reaches this plan, so it leaves the dragged list here.
            itemDraggablesInUse.Remove(itemDraggable);
        }

        /// <summary>
        /// Ends only as items leave itemDraggablesInUse, which HandleOnItemDragEnd and
        /// DeregisterItemDraggable do.
        /// </summary>
        public void ReleaseAllDraggedItemDraggables()
        {
            while (itemDraggablesInUse.Count > 0)
            {
                itemDraggablesInUse[0].ReleaseImmidiately();
            }
        }

        // Private methods
        private void HandleOnItemDragStart(ItemDraggable itemDraggable)
        {
            // The new item's level is the number already dragged, so it sorts above every other
            // dragged item.
            SetProperSortingAndLayer(itemDraggable, itemDraggablesInUse.Count);
            AttachToFrontPlan(itemDraggable);

            itemDraggablesInUse.Add(itemDraggable);
        }

        private void HandleOnItemDragEnd(ItemDraggable itemDraggable)
        {
            // Also removes destroyed entries, which compare equal to null in Unity.
            itemDraggablesInUse.RemoveAll(item => item == itemDraggable || item == null);

            if (itemDraggablesInUse.Count > 0)
            {
                RefreshSortingOrder();
            }
        }

        /// <summary>
        /// Renumbers the remaining dragged items from zero in drag-start order, closing the gap
        /// left by the released one.
        /// </summary>
        private void RefreshSortingOrder()
        {
            int relativeOrderLevel = 0;

            for (int i = 0; i < itemDraggablesInUse.Count; i++)
            {
                SetProperSortingAndLayer(itemDraggablesInUse[i], relativeOrderLevel);
                relativeOrderLevel++;
            }
        }

        private int GetNonOverlappingOrderLevel(int relativeOrderLevel)
        {
            // Levels are spaced two apart; for example index 2 gives level 4 and, after the
            // multiplier, sorting order 280.
            return Mathf.Clamp(relativeOrderLevel * frontPlanNonOverlappingLevelDistance, 0, frontPlanAvailableSortingOrderLevelCount);
        }

        private void SetProperSortingAndLayer(ItemDraggable itemDraggable, int relativeOrderLevel)
        {
            const int baseSortingOrderMultiplier = 70;
            int targetOrderLevel = GetNonOverlappingOrderLevel(relativeOrderLevel) * baseSortingOrderMultiplier;

            itemDraggable.SetSortingLayerValueAndOrder(frontPlanLayerValue, targetOrderLevel);
        }

        private void AttachToFrontPlan(ItemDraggable itemDraggable)
        {
            // The parent setter keeps the world position, so the item does not jump when it moves
            // to the front plan.
            itemDraggable.transform.parent = frontPlanTransform;
        }
    }
}
