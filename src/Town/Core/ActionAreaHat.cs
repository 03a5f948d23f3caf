using DG.Tweening;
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

        private void PlaceItem(ItemDraggable itemDraggable, Vector3 localPosition, Vector3 localEulerAngles, bool useTween)
        {
            Transform itemTransform = itemDraggable.transform;
            Sequence running;
            if (itemDraggableSequences.TryGetValue(itemDraggable, out running)) {
                itemDraggableSequences.Remove(itemDraggable);
                running.Kill();
            }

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
    }
}
