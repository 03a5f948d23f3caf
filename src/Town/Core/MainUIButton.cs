/*
 * Drives a town menu button that slides between an off-screen and an on-screen local position and,
 * unless set to one tap, needs two presses to confirm. Initialize hooks the raycast receiver's
 * touch event and puts the button at the out point. Toggle then tweens it in after a one-second
 * delay, or snaps it out. A press is ignored while the button is confirming or off screen, while
 * the town is loading, or while an overlay is visible. Otherwise the first press starts the wobble
 * rotation, and a press during that rotation plays the confirm spin and raises OnButtonConfirmed.
 */
using UnityEngine;
using UnityEngine.UI;
using DPCommon;
using DRATEREX.Base;
using DG.Tweening;

namespace DRATEREX.Town.Core
{
    public class MainUIButton : MonoBehaviour, IInitializeable
    {
        /// <summary>
        /// Selects how moveInPoint and moveOutPoint are read: as camera viewport coordinates
        /// converted once in CalculateTweenPoints, or as parent-local positions used as they are.
        /// </summary>
        private enum CheckPositionType
        {
            ViewPoint,
            LocalPosition
        }

        /// <summary>
        /// Raised on confirmation, after the confirm sound and optional spin have started; the null
        /// check in ConfirmButton makes having no subscriber harmless.
        /// </summary>
        public System.Action OnButtonConfirmed;

        [SerializeField]
        private UITransformAnimator button;
        [SerializeField]
        private UITransformAnimator shadow;

        [SerializeField]
        private SoundPlayer soundPlayer;
        [SerializeField]
        private string soundNamePress;
        [SerializeField]
        private string soundNameConfirm;

        [SerializeField]
        private Camera camera;
        [SerializeField]
        private CheckPositionType moveType;
        [SerializeField]
        private Vector3 moveInPoint;
        [SerializeField]
        private Vector3 moveOutPoint;

        /// <summary>
        /// When set, the first accepted press confirms at once instead of needing a second press
        /// during the rotation.
        /// </summary>
        [SerializeField]
        private bool oneTap;

        [SerializeField]
        private bool confirmRotate = true;

        /// <summary>
        /// Lets Update treat Escape as a press, so it passes through the same CanPress and two-step
        /// checks as a touch.
        /// </summary>
        [SerializeField]
        private bool answerBackButton;

        private Tweener moveTween;
        /// <summary>
        /// Set by Toggle as soon as it is called, so with enabled true the button accepts presses
        /// even during the delayed slide-in.
        /// </summary>
        private bool inScreen;
        private bool tweenPointsCalculated;

        public void Initialize()
        {
            // Removing before adding keeps a repeated Initialize from subscribing the handler
            // twice, which would run two presses per touch.
            this.GetComponent<DPRaycastReceiver>().OnTouch -= OnButtonPressed;
            this.GetComponent<DPRaycastReceiver>().OnTouch += OnButtonPressed;

            // Must run before the position is set, because the view-point mode overwrites both
            // points in place, once; a second Initialize keeps the converted values.
            CalculateTweenPoints();
            this.transform.localPosition = moveOutPoint;
        }

        private void OnDestroy()
        {
            TryKillTween();
        }

        public void Toggle(bool enabled)
        {
            // Stops a slide still running, so a hide during the delayed move-in is not undone when
            // that tween later lands on moveInPoint.
            TryKillTween();

            if (enabled)
            {
                // Waits 1 second, then moves for 1 second with OutBack, which overshoots the
                // target slightly before settling.
                moveTween =
                    this.transform.DOLocalMove(moveInPoint, 1.0f)
                        .SetEase(Ease.OutBack)
                        .OnComplete(OnTweenComplete)
                        .SetDelay(1.0f);
            }
            else
            {
                this.transform.localPosition = moveOutPoint;
            }

            inScreen = enabled;
        }

        private void OnTweenComplete()
        {
            moveTween = null;
        }

        private void TryKillTween()
        {
            if (moveTween != null)
            {
                moveTween.Kill(false);
            }
        }

        private void CalculateTweenPoints()
        {
            // Example: a viewport point (0.5, 0.5, 10) becomes the world point at the screen
            // centre 10 units in front of the camera, then is expressed in the parent's local
            // space so it can be assigned to localPosition.
            if (moveType == CheckPositionType.ViewPoint && !tweenPointsCalculated)
            {
                tweenPointsCalculated = true;
                moveInPoint = camera.ViewportToWorldPoint(moveInPoint);
                moveInPoint = this.transform.parent.InverseTransformPoint(moveInPoint);

                moveOutPoint = camera.ViewportToWorldPoint(moveOutPoint);
                moveOutPoint = this.transform.parent.InverseTransformPoint(moveOutPoint);
            }
        }

        public void Reset()
        {
            button.Reset();

            if (shadow != null)
                shadow.Reset();
        }

        public void OnButtonPressed(DPRaycastHit touch)
        {
            if (CanPress())
            {
                // With two taps, the first press starts RotateButton; IsPressedOnce stays true
                // only while that 3.75-second sequence plays, so a second press inside it confirms
                // and a later one starts the swing over.
                if (oneTap || IsPressedOnce())
                {
                    soundPlayer.Play(soundNameConfirm);

                    if (confirmRotate)
                        RotateButtonConfirm();

                    ConfirmButton();
                }
                else
                {
                    soundPlayer.Play(soundNamePress);
                    RotateButton();
                }
            }
        }

        private bool CanPress()
        {
            // Only the main button's confirm state is checked; the shadow animates alongside it
            // but does not gate presses.
            return !IsConfirmed() && InScreen() && !TownLoader.IsLoading() && !DPBase.IsOnScreen && !DPParentsLock.DPParentsLockManager.IsActiveAndVisible;
        }

        public bool InScreen()
        {
            return inScreen;
        }

        private void ConfirmButton()
        {
            if (OnButtonConfirmed != null)
            {
                OnButtonConfirmed();
            }
        }

        private void RotateButton()
        {
            button.RotateButton();

            if (shadow != null)
                shadow.RotateButton();
        }

        private void RotateButtonConfirm()
        {
            button.RotateButtonConfirm();

            if (shadow != null)
                shadow.RotateButtonConfirm();
        }

        private bool IsPressedOnce()
        {
            return button.IsPressedOnce();
        }

        private bool IsConfirmed()
        {
            return button.IsConfirmed();
        }

        private void Update()
        {
            if (answerBackButton && Input.GetKeyDown(KeyCode.Escape))
            {
                // Passes an empty hit, since OnButtonPressed does not read its argument.
                OnButtonPressed(new DPRaycastHit());
            }
        }
    }
}
