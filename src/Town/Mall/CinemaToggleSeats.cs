/*
 * Switches a seat between two states, enabling one collider and one door animation object per
 * state and playing the door sound. SetClose starts the chosen animation from progress 0 and sets
 * isBusy, which only the OnComplete listener clears, so Toggle ignores calls while the door moves.
 * Initialize waits 0.1 seconds before reading the seat area, then picks the state from whether the
 * area holds anything.
 */
using UnityEngine;
using DRATEREX.Town.Core;
using UnityEngine.Events;

namespace DRATEREX.Town.Mall {
    public class CinemaToggleSeats : MonoBehaviour, IInitializeable {
        [SerializeField]
        private bool isClose;

        [SerializeField]
        private GameObject openCollider;

        [SerializeField]
        private GameObject closedCollider;

        [SerializeField]
        private StreetSVGAnimator openAnimation;

        [SerializeField]
        private StreetSVGAnimator closedAnimation;

        [SerializeField]
        private ActionAreaAttach areaToDisable;

        private const string openSound = "General_Door_Plastic_Swing_Open";
        private const string closeSound = "General_Door_Plastic_Swing_Close";

        private bool isBusy;

        public virtual void Initialize() {
            // Invoke finds CheckSeatContent by name, so renaming that method stops it from being
            // called.
            Invoke("CheckSeatContent", 0.1f);
        }

        private void CheckSeatContent() {
            isClose = areaToDisable.PossessedObjects.Count == 0;
            SetClose(isClose);
        }

        public void SetClose(bool close) {
            isClose = close;
            openCollider.SetActive(isClose);
            closedCollider.SetActive(!isClose);
            openAnimation.gameObject.SetActive(isClose);
            closedAnimation.gameObject.SetActive(!isClose);
            var doorAnim = isClose ? openAnimation : closedAnimation;
            doorAnim.progress = 0;
            doorAnim.Play();
            // Removing before adding keeps a single listener when SetClose runs again before the
            // last animation has completed.
            doorAnim.OnComplete.RemoveListener(OnDoorAnimationComplete);
            doorAnim.OnComplete.AddListener(OnDoorAnimationComplete);
            LocalSceneManager.Instance.SoundPlayer.Play(isClose ? openSound : closeSound, transform);
            isBusy = true;
        }

        public void Toggle() {
            if (isBusy) {
                return;
            }

            // A seat with an object in it is not toggled.
            if (areaToDisable != null && areaToDisable.PossessedObjects.Count > 0) {
                return;
            }
            SetClose(!isClose);
        }

        protected void OnDoorAnimationComplete(StreetSVGAnimator animator) {
            animator.OnComplete.RemoveListener(OnDoorAnimationComplete);
            isBusy = false;
        }

        public bool isClosed() {
            return isClose;
        }
    }
}
