using System.Collections.Generic;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// A slot that always takes the next item: an item dropped on it while it is taken takes the
    /// place of the one there. The item it replaces goes back to where the new one came from,
    /// else to the fallback area, else onto whatever area lies under it.
    /// </summary>
    public class ActionAreaSwap : ActionAreaAttachSlot
    {
        /// <summary>
        /// There is always room: the item in the slot makes way for the next one.
        /// </summary>
        public override bool IsSlotTaken()
        {
            return false;
        }

        /// <summary>
        /// The item in the slot is taken out before the new one is attached, so its interrupt
        /// runs first; it is sent away once the new one is in.
        /// </summary>
        protected override void OnActionTriggered(ItemDraggable itemDraggable)
        {
            List<ItemDraggable> replaced = TakeOutOtherItems(itemDraggable);
            base.OnActionTriggered(itemDraggable);
            foreach (ItemDraggable item in replaced) {
                // Swap areas are passed over, so a released item never pushes out another one.
                SendBack(item, itemDraggable.LastArea, typeof(ActionAreaSwap));
            }
        }

        private List<ItemDraggable> TakeOutOtherItems(ItemDraggable newItem)
        {
            List<ItemDraggable> replaced = new List<ItemDraggable>();
            foreach (SaveableObject possessed in possessedObjects) {
                ItemDraggable item = possessed as ItemDraggable;
                if (item != null && item != newItem) {
                    InterruptAction(item);
                    replaced.Add(item);
                }
            }
            return replaced;
        }
    }
}
