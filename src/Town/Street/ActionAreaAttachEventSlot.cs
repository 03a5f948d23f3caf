/*
 * Exposes a slot's item lifecycle as serialized events. One fires when an item is placed, one when
 * positioning finishes, and one when an action is interrupted. Each runs after the base behavior
 * and receives the item.
 */
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Street
{
    public class ActionAreaAttachEventSlot : ActionAreaAttachSlot
    {
        [SerializeField]
        protected ItemDraggableEvent PositionItemPlay;

        [SerializeField]
        protected ItemDraggableEvent OnItemPositionedPlay;

        [SerializeField]
        protected ItemDraggableEvent OnActionInterruptedPlay;

        [SerializeField]
        private bool invokeWhenUseTween;

        protected override void PositionItem(ItemDraggable itemDraggable, bool useTween, Vector2? desiredPosition)
        {
            base.PositionItem(itemDraggable, useTween, desiredPosition);

            // With invokeWhenUseTween set, the PositionItem event fires only for tweened
            // placements and an instant placement skips it. With the flag off, it fires for both.
            if(invokeWhenUseTween && !useTween)
            {
                return;
            }

            PositionItemPlay.Invoke(itemDraggable);
        }

        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            base.OnItemPositioned(itemDraggable);

            OnItemPositionedPlay.Invoke(itemDraggable);
        }

        protected override void OnActionInterrupted(ItemDraggable itemDraggable)
        {
            base.OnActionInterrupted(itemDraggable);

            OnActionInterruptedPlay.Invoke(itemDraggable);
        }
    }
}
