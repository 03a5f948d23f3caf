using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// The head of an animal or pet: it wears one unwrapped hat, set on its attach point and
    /// turned by the hat's own rotation. A hat put on a head that already wears one replaces it.
    /// </summary>
    public class ActionAreaHat : ActionAreaSwap
    {
        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            return item is ItemHat && !item.IsWrapped() && base.CanItemTriggerArea(item, ignoreActiveStatus);
        }

        protected override void PositionItem(ItemDraggable itemDraggable, bool useTween, Vector2? desiredPosition = null)
        {
            Transform attachPoint = slotAttachPoint != null ? slotAttachPoint : transform;
            itemDraggable.transform.SetParent(attachPoint, true);
            PlaceItem(itemDraggable, Vector3.zero, itemDraggable.GetRotationByType(ItemRotationType.Hat), useTween);
            SortInArea(itemDraggable, attachPoint.position);
        }
    }
}
