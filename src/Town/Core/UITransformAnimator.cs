/*
 * Plays rotation sequences on a UI element's transform and reports whether they are still running,
 * which the button uses as its press state. RotateButton plays a slow swing to -90 degrees and
 * back, and RotateButtonConfirm plays a fast double spin. Starting either one first kills a
 * running sequence. The completion callbacks null the references, so the state checks read false
 * afterwards.
 */
using UnityEngine;
using DG.Tweening;

namespace DRATEREX.Town.Core
{
    public class UITransformAnimator : MonoBehaviour
    {
        Sequence buttonRotationSequence;
        Sequence buttonConfirmedSequence;

        public void Reset()
        {
            this.transform.localEulerAngles = Vector3.zero;
        }

        public void RotateButton()
        {
            TryKillSequence();

            // Swings to -90 degrees in 1 second, holds for 0.5 seconds, then returns in three
            // 30-degree steps of 0.75 seconds each, 3.75 seconds in all; OutBounce makes each step
            // bounce at its end.
            var rotateVectorA = new Vector3(0, 0, -90);
            var rotateVectorB = new Vector3(0, 0, -60);
            var rotateVectorC = new Vector3(0, 0, -30);
            var rotateVectorD = new Vector3(0, 0, 0);

            buttonRotationSequence = DOTween.Sequence();
            buttonRotationSequence.Append(
                this.transform.DORotate(rotateVectorA, 1f)
                .SetEase(Ease.OutBounce));

            buttonRotationSequence.AppendInterval(0.5f);

            buttonRotationSequence.Append(
                 this.transform.DORotate(rotateVectorB, 0.75f)
                .SetEase(Ease.OutBounce));

            buttonRotationSequence.Append(
                 this.transform.DORotate(rotateVectorC, 0.75f)
                .SetEase(Ease.OutBounce));

            buttonRotationSequence.Append(
                this.transform.DORotate(rotateVectorD, 0.75f)
                .SetEase(Ease.OutBounce));

            buttonRotationSequence.OnComplete(OnButtonRotateComplete);
        }

        public void RotateButtonConfirm()
        {
            TryKillSequence();

            buttonConfirmedSequence = DOTween.Sequence();
            // Subtracting the current z angle makes the added rotation end at rest: from z = 30
            // the tween adds -750 degrees, and 30 - 750 = -720, two full turns.
            Vector3 rotateVector = new Vector3(0, 0, -720 - transform.localEulerAngles.z);
            // Append returns the sequence, so InExpo applies to the whole sequence and the spin
            // starts slow and then speeds up sharply.
            buttonConfirmedSequence.Append(
                this.transform.DORotate(rotateVector, 1f, RotateMode.LocalAxisAdd))
                .SetEase(Ease.InExpo);

            buttonConfirmedSequence.OnComplete(OnButtonConfirmRotateComplete);
        }

        public bool IsPressedOnce()
        {
            // Reads true only while the swing is playing; after it completes, the reference is
            // null and this returns false.
            return buttonRotationSequence != null && buttonRotationSequence.IsPlaying();
        }

        public bool IsConfirmed()
        {
            return buttonConfirmedSequence != null && buttonConfirmedSequence.IsPlaying();
        }

        void OnDestroy()
        {
            TryKillSequence();
        }

        void OnButtonRotateComplete()
        {
            buttonRotationSequence = null;
        }

        void OnButtonConfirmRotateComplete()
        {
            buttonConfirmedSequence = null;
        }

        void TryKillSequence()
        {
            // Kill(false) stops without jumping to the end pose, so the next sequence starts from
            // the current angle; the field is cleared here because a killed sequence does not call
            // its OnComplete.
            if (buttonRotationSequence != null)
            {
                if (buttonRotationSequence.IsPlaying())
                {
                    buttonRotationSequence.Kill(false);
                    buttonRotationSequence = null;
                }
            }

            if (buttonConfirmedSequence != null)
            {
                if (buttonConfirmedSequence.IsPlaying())
                {
                    buttonConfirmedSequence.Kill(false);
                    buttonConfirmedSequence = null;
                }
            }
        }
    }
}
