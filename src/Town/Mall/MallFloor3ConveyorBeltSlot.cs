using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall
{
    public class MallFloor3ConveyorBeltSlot : ActionAreaAttachSlot
    {
        private ItemDraggable cacheItem;

        public override void Initialize()
        {
            base.Initialize();

            isItemTransitionSmooth = true;
        }

        public override bool ForceTriggerAction(ItemDraggable item, Vector2? desiredPosition = null)
        {
            bool result = false;
            if (item != null)
            {
                if (CanItemTriggerArea(item, true))
                {
                    OnActionTriggered(item);
                    PositionItem(item, false, desiredPosition);
                    result = true;
                }
                else if (IsSlotTaken() && cacheItem == null)
                {
                    // When the slot is occupied, one item is hidden and parented here, and
                    // ToggleArea retries it once the slot frees up. A further one is offered to
                    // the fallback area.
                    cacheItem = item;
                    cacheItem.ToggleObject(ObjectState.InActiveAndHiding);
                    cacheItem.transform.SetParent(transform);
                    result = true;
                } else if (fallbackArea != null)
                {
                    result = fallbackArea.TriggerAction(item, false, desiredPosition);
                }
            }

            return result;
        }

        public override void ToggleArea(ObjectState state, bool withChildren = true)
        {
            base.ToggleArea(state, withChildren);

            // Each ToggleArea call retries the cached item whenever the slot is empty, and
            // forgets it once it is placed.
            if (cacheItem != null && !IsSlotTaken())
            {
                if (ForceTriggerAction(cacheItem))
                {
                    cacheItem = null;
                }
            }
        }
    }
}
