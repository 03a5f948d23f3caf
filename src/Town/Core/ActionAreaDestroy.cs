using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Takes away the items dropped on it: each glides to the attach point and is then removed
    /// from the scene. Only items that may be destroyed are taken, as many as come.
    /// </summary>
    public class ActionAreaDestroy : ActionAreaAttachSlot
    {
        private readonly List<ItemDraggable> destroyingObjects = new List<ItemDraggable>();

        public override bool IsSlotTaken()
        {
            return false;
        }

        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            return item != null && item.CanDestroy && base.CanItemTriggerArea(item, ignoreActiveStatus);
        }

        public override bool TriggerAction(ItemDraggable item, bool useTween = true, Vector2? desiredPosition = null)
        {
            if (CanItemTriggerArea(item)) {
                RecordDestroyingObject(item);
            }
            return base.TriggerAction(item, useTween, desiredPosition);
        }

        /// <summary>
        /// Marks the item as on its way out of the scene.
        /// </summary>
        protected void RecordDestroyingObject(ItemDraggable item)
        {
            if (!destroyingObjects.Contains(item)) {
                destroyingObjects.Add(item);
            }
        }

        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            base.OnItemPositioned(itemDraggable);
            if (destroyingObjects.Remove(itemDraggable)) {
                InterruptAction(itemDraggable);
                ItemDraggablePoolManager.Instance.ReturnItem(itemDraggable);
            }
        }

        protected override void OnActionInterrupted(ItemDraggable itemDraggable)
        {
            base.OnActionInterrupted(itemDraggable);
            destroyingObjects.Remove(itemDraggable);
        }
    }
}
