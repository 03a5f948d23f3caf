/*
 * A trash-bin destroy area that disables and records an item as soon as it is accepted. With a
 * tween, it throws the item in a 1 s jump to its attach point and finishes the destroy on landing.
 * Without one, it hands the item straight to the base destroy. Touching the bin, or a jumped item
 * landing in it, restarts the lid animation and plays a sound. The jump tween is held so that
 * interruption or destruction can kill it.
 */
using UnityEngine;
using DRATEREX.Town.Core;
using DG.Tweening;
using DPCommon;

namespace DRATEREX.Town.Street
{
    public class MallFloor3TrashBinArea : ActionAreaDestroy
    {
        #region Inspectors

        [SerializeField]
        private StreetSVGAnimator animation;

        [SerializeField]
        private DPRaycastReceiver receiver;

        #endregion

        #region Properties & Variables

        private Sequence jumpSequence;

        #endregion

        #region Public Methods

        public override void Initialize()
        {
            base.Initialize();
            // The touch receiver is optional; without one, the bin animates only when a jumped
            // item lands.
            if (Application.isPlaying && receiver != null)
            {
                receiver.OnTouch += HandleOnTouch;
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            TryKillTween();
        }

        public override bool TriggerAction(ItemDraggable item, bool useTween = false, Vector2? desiredPosition = null)
        {
            // Any position passed by the caller is replaced here: the target is the slot attach
            // point when one is set, otherwise the bin's own position.
            desiredPosition = slotAttachPoint != null ? slotAttachPoint.position : transform.position;

            if (CanItemTriggerArea(item))
            {
                // The item is disabled and recorded before any tween, so it is already marked for
                // destruction while it flies.
                item.ToggleObject(ObjectState.InActive);
                RecordDestroyingObject(item);

                if (useTween)
                {
                    // One jump of height 1 lasting 1 s; landing calls the base destroy with
                    // useTween true and then plays the bin animation.
                    jumpSequence = item.transform.DOJump(desiredPosition.Value, 1f, 1, 1f).OnComplete(() => { OnItemOnDestroyPoint(item, desiredPosition); });
                    return true;
                }

                // The non-tween path goes straight to the base destroy without the bin animation.
                return base.TriggerAction(item, useTween, desiredPosition);
            }

            return false;
        }

        #endregion

        #region Private Logics

        private void HandleOnTouch(DPRaycastHit touch)
        {
            PlayAnimation();
        }

        protected override void OnActionInterrupted(ItemDraggable itemDraggable)
        {
            base.OnActionInterrupted(itemDraggable);
            TryKillTween();
        }

        private void OnItemOnDestroyPoint(ItemDraggable item, Vector2? desiredPosition = null)
        {
            // Clearing jumpSequence makes TryKillTween ignore the finished jump; a later jump still
            // playing stays held.
            base.TriggerAction(item, true, desiredPosition);
            if (!jumpSequence.IsPlaying()) jumpSequence = null;
            PlayAnimation();
        }

        private void PlayAnimation()
        {
            // Restart replays the lid animation from its start even if it is still running.
            animation.Restart();
            LocalSceneManager.Instance.SoundPlayer.Play("Trashcan", transform);
        }

        protected override void StartPositionItemSequence(ItemDraggable itemDraggable, Vector2 targetPosition)
        {
            base.StartPositionItemSequence(itemDraggable, targetPosition);
            // The item shrinks to 0.3 scale over 0.5 s alongside the base positioning tween. This
            // needs the base call above to have stored a sequence for this item.
            itemDraggableSequences[itemDraggable].Join(itemDraggable.transform.DOScale(0.3f, 0.5f));
        }

        private void TryKillTween()
        {
            // Only a jump still playing is killed; a finished or cleared one is left alone.
            if (jumpSequence != null && jumpSequence.IsPlaying())
            {
                jumpSequence.Kill();
            }
        }

        #endregion
    }
}
