/*
 * Shows a randomly changing hair-salon picture on a TV. In play mode only, Initialize subscribes
 * to touches, has the visual helper build its tables, shows a first picture, starts the sway
 * animation and starts a per-frame timer coroutine. The coroutine changes the picture every
 * changeFrameInterval seconds. A touch changes it at once, restarts the 2 s countdown and plays a
 * sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DRATEREX.Town.Core;
using DPCommon;

namespace DRATEREX.Town.Mall
{
    public class MallHairSalonTV : MonoBehaviour, IInitializeable
    {
        [SerializeField]
        private DPRaycastReceiver touchReceiver;

        [SerializeField]
        private MallHairSalonVisualHelper visualHelper;

        [SerializeField]
        private MallHairSalonTVAnimator animator;

        private const float changeFrameInterval = 2f;

        private float changeFrameTimer;

        public void Initialize()
        {
            if (!Application.isPlaying) return;
            if (touchReceiver != null)
            {
                touchReceiver.OnTouch += HandleOnTouch;
            }
            // Setup must run before the first ChangeFrame, because the helper picks from the
            // tables it fills.
            visualHelper.Setup();

            ResetTimer();
            ChangeFrame();
            animator.Play();

            // The timer loop never ends by itself; it stops only when this object is deactivated
            // or destroyed.
            StartCoroutine(UpdateTimer());
        }

        private void HandleOnTouch(DPRaycastHit touch)
        {
            ResetTimer();
            ChangeFrame();
            // animator.Play returns early while its sway tween exists, so repeated touches don't
            // restart the sway.
            animator.Play();

            DRATEREX.Town.Core.LocalSceneManager.Instance.SoundPlayer.Play("HairSalon_TV_On");
        }

        private void ResetTimer()
        {
            changeFrameTimer = changeFrameInterval;
        }

        private void ChangeFrame()
        {
            visualHelper.ChangeVisualRandomly();
        }

        private IEnumerator UpdateTimer()
        {
            while (true)
            {
                if (changeFrameTimer > 0)
                {
                    changeFrameTimer -= Time.deltaTime;
                }
                else
                {
                    // The countdown is reset a frame after it reaches zero, so each change comes a
                    // frame or so after the 2 s mark.
                    ResetTimer();
                    ChangeFrame();
                }

                yield return null;
            }
        }
    }
}
