using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// A hanger that holds one unwrapped clothing item by its hanger point; clothes unfold when
    /// they are hung on it.
    /// </summary>
    public class ActionAreaClothesHanger : ActionAreaAttachSlot
    {
        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            return item is ItemWearable && !item.IsWrapped() && base.CanItemTriggerArea(item, ignoreActiveStatus);
        }

        /// <summary>
        /// The clothes are moved so their hanger point sits on the attach point.
        /// </summary>
        protected override Vector3 SlotAttachOffset(ItemDraggable itemDraggable)
        {
            return ((ItemWearable)itemDraggable).HangerAttachOffset;
        }
    }
}
