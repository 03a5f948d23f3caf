using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// An animal's hand: it holds one item by the item's grip for that hand, turned the way that
    /// hand holds it. Another animal can't be held.
    /// </summary>
    public class ActionAreaAnimalHandSlot : ActionAreaAttachSlot
    {
        [SerializeField]
        private AnimalHandSide handSide = AnimalHandSide.Left;

        private ItemRotationType HandRotationType {
            get { return handSide == AnimalHandSide.Right ? ItemRotationType.RightHand : ItemRotationType.LeftHand; }
        }

        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            return !(item is Animal) && base.CanItemTriggerArea(item, ignoreActiveStatus);
        }

        /// <summary>
        /// The grip is read with the item already turned as it will be held, so the grip lands
        /// on the hand once the turn is done.
        /// </summary>
        protected override void PositionItem(ItemDraggable itemDraggable, bool useTween, Vector2? desiredPosition = null)
        {
            Transform attachPoint = slotAttachPoint != null ? slotAttachPoint : transform;
            Transform itemTransform = itemDraggable.transform;
            itemTransform.SetParent(attachPoint, true);

            Vector3 rotation = itemDraggable.GetRotationByType(HandRotationType);
            Quaternion startRotation = itemTransform.localRotation;
            itemTransform.localEulerAngles = rotation;
            Vector3 target = attachPoint.InverseTransformPoint(itemDraggable.GetAnimalAttachOffset(handSide));
            target.z = 0;
            itemTransform.localRotation = startRotation;

            PlaceItem(itemDraggable, target, rotation, useTween);
            SortInArea(itemDraggable, attachPoint.position);
        }
    }
}
