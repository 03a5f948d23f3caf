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
        protected override void PositionItem(ItemDraggable itemDraggable, bool useTween, Vector2? desiredPosition = null)
        {
            Transform attachPoint = slotAttachPoint != null ? slotAttachPoint : transform;
            Transform itemTransform = itemDraggable.transform;
            itemTransform.SetParent(attachPoint, true);

            ItemWearable cloth = (ItemWearable)itemDraggable;
            Vector2 offset = attachPoint.TransformVector(cloth.HangerAttachOffset);
            Vector2 target = (Vector2)attachPoint.position - offset;

            if (useTween || isItemTransitionSmooth) {
                StartPositionItemSequence(itemDraggable, target);
            } else {
                itemTransform.position = new Vector3(target.x, target.y, attachPoint.position.z);
                itemTransform.localRotation = Quaternion.identity;
                OnItemPositioned(itemDraggable);
            }
            SortInArea(itemDraggable, target);
        }
    }
}
