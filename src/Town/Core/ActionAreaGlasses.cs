using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// The eyes of an animal or pet: they wear one pair of unwrapped glasses, centred on the
    /// attach point. Glasses put on eyes that already wear a pair replace it.
    /// </summary>
    public class ActionAreaGlasses : ActionAreaSwap
    {
        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            return item is ItemGlasses && !item.IsWrapped() && base.CanItemTriggerArea(item, ignoreActiveStatus);
        }

        /// <summary>
        /// The glasses' pivot is at their bottom, so they are lowered by half their height to sit
        /// centred on the eyes.
        /// </summary>
        protected override void PositionItem(ItemDraggable itemDraggable, bool useTween, Vector2? desiredPosition = null)
        {
            Transform attachPoint = slotAttachPoint != null ? slotAttachPoint : transform;
            Transform itemTransform = itemDraggable.transform;
            itemTransform.SetParent(attachPoint, true);

            ItemGlasses glasses = (ItemGlasses)itemDraggable;
            Vector2 centerOffset = attachPoint.TransformVector(new Vector3(0, glasses.GetGlassCenterPoint(), 0));
            Vector2 target = (Vector2)attachPoint.position - centerOffset;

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
