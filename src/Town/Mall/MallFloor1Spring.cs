/*
 * A spring rocker that bounces its seat while an item sits in its seat slot. Initialize takes the
 * slot from the first owned area and works out how low the seat may go. When an item comes into
 * position in the slot, a looping DOTween sequence presses the seat down, squashes the spring and
 * starts a sound. When the item leaves, a 2 second elastic tween returns both to rest and the
 * sound stops. Animal happiness tracking comes from the base class, whose handlers run first.
 */
using UnityEngine;
using DG.Tweening;

namespace DRATEREX.Town.Mall
{
    public class MallFloor1Spring : TwonFloor1PlayingDevice
    {
        [SerializeField]
        private Core.ActionAreaAttachSlot seatSlot;
        private Sequence springSequence = null;

        [SerializeField]
        private Transform seatTransform = null;
        [SerializeField]
        private Transform springTransform = null;

        /// <summary>
        /// Y scale of the spring at the bottom of each bounce.
        /// </summary>
        float springScaleMinY = 0.6f;
        float seatPositionMinY = 0f;

        Vector3 seatDefaultPosition;

        protected int soundID;
        private bool onDestroy = false;

        public override void Initialize ()
        {
            base.Initialize ();
            // Replaces the serialized value, so the seat slot must be the first owned area.
            seatSlot = (Core.ActionAreaAttachSlot)ownedAreas [0];
            seatDefaultPosition = seatTransform.localPosition;
            seatPositionMinY = CalculateSeatPositionMinY ();
        }

        float CalculateSeatPositionMinY ()
        {
            // The lowest seat height is the rest height minus half the spring renderer's height;
            // for example, a rest y of 1.0 with extents.y of 0.4 gives 0.6.
            return seatDefaultPosition.y - springTransform.GetComponent<Renderer> ().bounds.extents.y;
        }

        protected virtual void OnDestroy ()
        {
            TryToKillSequence (springSequence);
            // Makes the detach handler skip its stop tween and sound call while the object is
            // being destroyed.
            onDestroy = true;
        }

        protected override void OnItemInPositionInOwnedArea (Core.ActionAreaAttach area, Core.ItemDraggable item)
        {
            base.OnItemInPositionInOwnedArea (area, item);
            if (area == seatSlot)
            {
                PlaySpringSequence ();
                DoStartSpringAction();
            }
        }

        protected override void OnItemDetachedFromOwnedArea (Core.ActionAreaAttach area, Core.ItemDraggable item)
        {
            base.OnItemDetachedFromOwnedArea (area, item);
            if (!onDestroy && area == seatSlot)
            {
                StopSpringSequence ();
                DoStopSpringAction();
            }
        }

        private void PlaySpringSequence ()
        { 
          
            // Resets to rest first, so each bounce starts from the same pose even if a stop tween
            // was partway through.
            seatTransform.localPosition = seatDefaultPosition;
            springTransform.localScale = Vector3.one; 
         

            TryToKillSequence (springSequence);

            springSequence = DOTween.Sequence ();

            Tweener seatMoveTweener = seatTransform.DOLocalMoveY (seatPositionMinY, 0.344f).SetEase (Ease.InOutQuad);
            Tweener springScaleTweener = springTransform.DOScaleY (springScaleMinY, 0.344f).SetEase (Ease.InOutQuad);

            springSequence.Append (seatMoveTweener);
            // Join runs the spring squash at the same time as the seat move, both over 0.344 s.
            springSequence.Join (springScaleTweener);

            // -1 loops forever, and Yoyo plays each cycle back in reverse, so the seat goes down
            // and comes back up.
            springSequence.SetLoops (-1, LoopType.Yoyo);
        }

        private void StopSpringSequence ()
        {
            TryToKillSequence (springSequence);

            springSequence = DOTween.Sequence ();

            Tweener seatMoveTweener = seatTransform.DOLocalMoveY (seatDefaultPosition.y, 2f).SetEase (Ease.OutElastic);
            Tweener springScaleTweener = springTransform.DOScaleY (1, 2f).SetEase (Ease.OutElastic);
           
            springSequence.Append (seatMoveTweener);
            springSequence.Join (springScaleTweener);
        }

        protected virtual void DoStartSpringAction()
        {
            soundID = Core.LocalSceneManager.Instance.SoundPlayer.Play("General_SpringRocker", transform);
        }

        protected virtual void DoStopSpringAction()
        {
            Core.LocalSceneManager.Instance.SoundPlayer.Stop(soundID);
        }

        /// <summary>
        /// Skips sequences that are null or no longer active, so it can be called at any time.
        /// </summary>
        protected void TryToKillSequence (Sequence sequence)
        {
            if (sequence != null && sequence.IsActive ())
            {
                sequence.Kill ();
            }
        }
    }
}
