/*
 * A freezer door that swaps between closed and open colliders and plays an open or close animation
 * with a sound. It also enables or disables a set of attach areas inside. Opening enables the
 * areas only after the animation finishes. Closing disables them at once. At scene start, the
 * areas follow the serialized isDoorOpen value.
 */
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Street
{
    public class MallFloor3FreezerDoor : MonoBehaviour, IInitializeable
    {
        #region Inspector

        [SerializeField]
        private Collider2D doorClose;

        [SerializeField]
        private Collider2D doorOpen;

        [SerializeField]
        private bool isDoorOpen;

        [SerializeField]
        private SoundPlayerHelper soundHelperPlayer;

        [SerializeField]
        private StreetSVGAnimator svgLegacyAnimator;

        [SerializeField]
        private ActionAreaAttach[] areas;

        #endregion

        private bool initialized = false;

        public void Initialize()
        {
            // Guards against subscribing to the scene-initialized event more than once.
            if (initialized) { return; }
            initialized = true;
            LocalSceneManager.Instance.OnSceneInitialized += OnSceneInited;
        }

        public void Toggle()
        {
            // Runs before the flag flips: when opening (isDoorOpen still false), the closed
            // collider is disabled and the open one enabled, and closing does the reverse.
            doorClose.enabled = isDoorOpen;
            doorOpen.enabled = !isDoorOpen;

            isDoorOpen = !isDoorOpen;
            // The animator's direction follows the new state, so the same clip plays forwards or
            // backwards.
            svgLegacyAnimator.direction = isDoorOpen;

            if (isDoorOpen)
            {
                soundHelperPlayer.PlayByName("FreezerOpen");
                // Removing first keeps one listener even if the door is toggled again before the
                // animation completes.
                svgLegacyAnimator.OnComplete.RemoveListener(OnAnimationComplete);
                svgLegacyAnimator.OnComplete.AddListener(OnAnimationComplete);
            }
            else
            {
                soundHelperPlayer.PlayByName("FreezerClose");
                // Closing hides the inner areas immediately, without waiting for the animation.
                SetArea(isDoorOpen);
            }

            svgLegacyAnimator.Play();
        }

        #region Private Logics

        private void OnSceneInited()
        {
            SetArea(isDoorOpen);
        }

        private void OnAnimationComplete(StreetSVGAnimator svgAnimator)
        {
            // The listener removes itself, so only the opening animation's completion enables
            // areas.
            svgAnimator.OnComplete.RemoveListener(OnAnimationComplete);
            SetArea(isDoorOpen);
        }

        private void SetArea(bool enableArea)
        {
            ObjectState state = enableArea ? ObjectState.Active : ObjectState.InActive;

            for (int i = 0; i < areas.Length; i++)
            {
                areas[i].ToggleArea(state, true);
            }
        }

        #endregion
    }
}
