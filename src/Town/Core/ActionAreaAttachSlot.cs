using DG.Tweening;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// An attach area with room for one item, which it places on its attach point.
    /// </summary>
    public class ActionAreaAttachSlot : ActionAreaAttach
    {
        public delegate void SlotItemHandler(ItemDraggable item);

        public event SlotItemHandler OnItemHoveringInArea;

        [SerializeField]
        protected Transform slotAttachPoint;

        /// <summary>
        /// Items glide into the slot even when placed without a tween.
        /// </summary>
        [SerializeField]
        protected bool isItemTransitionSmooth;

        [SerializeField]
        protected float transitionDuration = 0.3f;

        public virtual bool IsSlotTaken()
        {
            return possessedObjects.Count > 0;
        }

        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            return !IsSlotTaken() && base.CanItemTriggerArea(item, ignoreActiveStatus);
        }

        public override void OnItemHovering(ItemDraggable item)
        {
            base.OnItemHovering(item);
            if (OnItemHoveringInArea != null) {
                OnItemHoveringInArea(item);
            }
        }

        protected override void PositionItem(ItemDraggable itemDraggable, bool useTween, Vector2? desiredPosition = null)
        {
            Transform attachPoint = slotAttachPoint != null ? slotAttachPoint : transform;
            itemDraggable.transform.SetParent(attachPoint, true);
            Vector2 target = attachPoint.position - attachPoint.TransformVector(SlotAttachOffset(itemDraggable));

            if (useTween || isItemTransitionSmooth) {
                StartPositionItemSequence(itemDraggable, target);
            } else {
                itemDraggable.transform.position = new Vector3(target.x, target.y, attachPoint.position.z);
                itemDraggable.transform.localRotation = Quaternion.identity;
                OnItemPositioned(itemDraggable);
            }
            SortInArea(itemDraggable, target);
        }

        /// <summary>
        /// The item's point, from its pivot in the attach point's space, that is put on the attach point.
        /// </summary>
        protected virtual Vector3 SlotAttachOffset(ItemDraggable itemDraggable)
        {
            return Vector3.zero;
        }

        /// <summary>
        /// Puts the item, already under the attach point, at a local position and rotation, gliding
        /// there unless placed without a tween, then reports it positioned.
        /// </summary>
        protected void PlaceItem(ItemDraggable itemDraggable, Vector3 localPosition, Vector3 localEulerAngles, bool useTween)
        {
            Transform itemTransform = itemDraggable.transform;
            KillSequence(itemDraggable);

            if (!useTween && !isItemTransitionSmooth) {
                itemTransform.localPosition = localPosition;
                itemTransform.localEulerAngles = localEulerAngles;
                OnItemPositioned(itemDraggable);
                return;
            }

            Sequence sequence = DOTween.Sequence();
            sequence.Append(itemTransform.DOLocalMove(localPosition, transitionDuration));
            sequence.Join(itemTransform.DOLocalRotate(localEulerAngles, transitionDuration));
            sequence.OnComplete(() => {
                itemDraggableSequences.Remove(itemDraggable);
                OnItemPositioned(itemDraggable);
            });
            itemDraggableSequences[itemDraggable] = sequence;
        }

        /// <summary>
        /// Moves and straightens the item onto the target, then reports it positioned.
        /// </summary>
        protected virtual void StartPositionItemSequence(ItemDraggable itemDraggable, Vector2 targetPosition)
        {
            KillSequence(itemDraggable);
            Sequence sequence = DOTween.Sequence();
            sequence.Append(itemDraggable.transform.DOMove(new Vector3(targetPosition.x, targetPosition.y, transform.position.z), transitionDuration));
            sequence.Join(itemDraggable.transform.DOLocalRotate(Vector3.zero, transitionDuration));
            sequence.OnComplete(() => {
                itemDraggableSequences.Remove(itemDraggable);
                OnItemPositioned(itemDraggable);
            });
            itemDraggableSequences[itemDraggable] = sequence;
        }
    }
}
