/*
 * Handles the area where a pet necklace is placed. A gift-wrapped item can't trigger the area. A
 * necklace that lands here is parented under the area, its z is flattened, and it is moved onto
 * the slot attach point, either at once or through the base tween sequence. Wrapping is switched
 * off while the necklace is positioned and switched back on when the action is interrupted.
 */
using DRATEREX.Town.Core;
using DPCommon;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
    public class ActionAreaPetNecklace : ActionAreaSwap
    {
        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            if (item.EffectManager.IsWrapped)
            {
                return false;
            }
            return base.CanItemTriggerArea(item, ignoreActiveStatus);
        }

        protected override void PositionItem(ItemDraggable itemDraggable, bool useTween, Vector2? desiredPosition = null)
        {
            PositionItemNecklace(itemDraggable as ItemPetNecklace, useTween);
        }

        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            base.OnItemPositioned(itemDraggable);

            itemDraggable.EffectManager.CanWrap = false;
        }

        protected override void OnActionInterrupted(ItemDraggable itemDraggable)
        {
            base.OnActionInterrupted(itemDraggable);

            itemDraggable.EffectManager.CanWrap = true;
        }

        private void PositionItemNecklace(ItemPetNecklace necklace, bool useTween)
        {
            var itemTransform = necklace.transform;
            itemTransform.parent = transform;

            // Z is zeroed in local space so the necklace lies on the area's plane before any move.
            itemTransform.localPosition = itemTransform.localPosition.CopyChangeZ(0);

            // The target is the attach point minus the necklace offset, turned into world space by
            // the slot's TransformVector so slot rotation and scale apply. GetNecklaceAttachOffset
            // returns 0, so the target is the attach point itself.
            Vector2 necklaceTransformedPos = slotAttachPoint.position;
            Vector2 attachOffset = new Vector2(0, necklace.GetNecklaceAttachOffset());
            attachOffset = slotAttachPoint.TransformVector(attachOffset);
            necklaceTransformedPos -= attachOffset;

            if (useTween)
            {
                StartPositionItemSequence(necklace, necklaceTransformedPos);
            }
            else
            {
                itemTransform.position = necklaceTransformedPos;
                // Setting the world position can change local z, so z is zeroed again after the
                // move.
                itemTransform.localPosition = itemTransform.localPosition.CopyChangeZ(0);

                itemTransform.localScale = Vector3.one;
                itemTransform.localEulerAngles = Vector2.zero;

                // On the instant path, OnItemPositioned is called directly, which turns off
                // CanWrap.
                OnItemPositioned(necklace);
            }

            SortInArea(necklace, necklaceTransformedPos);
        }
    }
}
