using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    /// <summary>
    /// A door shown by a frame animation: playing forward opens it and backward closes it, so the
    /// last frame is the open door and the first the closed one.
    /// </summary>
    public class DoorMechanism : MonoBehaviour
    {
        [SerializeField] protected StreetSVGAnimator animation;
        [SerializeField] protected bool isOpen;

        public bool IsOpen {
            get { return isOpen; }
        }

        public bool IsAnimating {
            get { return animation != null && animation.isPlaying; }
        }

        /// <summary>
        /// Shows the serialized state at once.
        /// </summary>
        private void Awake()
        {
            ShowState();
        }

        public void ToggleDoor()
        {
            ToggleDoor(!isOpen);
        }

        /// <summary>
        /// Opens or closes the door. A door already in that state is left alone, and one still
        /// moving turns round from where it is. forceChange sets the state even when the door is
        /// already in it, and shows it at once without animating.
        /// </summary>
        public void ToggleDoor(bool open, bool forceChange = false)
        {
            if (open == isOpen && !forceChange) {
                return;
            }
            isOpen = open;
            if (animation == null) {
                return;
            }
            if (forceChange) {
                ShowState();
                return;
            }
            animation.direction = open;
            animation.Play();
        }

        private void ShowState()
        {
            if (animation == null) {
                return;
            }
            animation.Pause();
            animation.direction = isOpen;
            if (animation.frames != null && animation.frames.Length > 0) {
                animation.progress = isOpen ? animation.Duration : 0f;
                animation.UpdateMesh();
            }
        }
    }
}
