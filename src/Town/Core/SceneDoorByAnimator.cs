/*
 * Animates a door with a list of StreetSVGAnimator components, playing each forward to open or
 * backward to close. Door taps are blocked until the last animator reports completion.
 */
using DPCommon;
using EasyEditor;
using UnityEngine;
using System.Collections.Generic;

namespace DRATEREX.Town.Core
{
    public class SceneDoorByAnimator : SceneDoorBase
    {
        [Inspector(group = "Door animators")]
        [SerializeField]
        private List<StreetSVGAnimator> animators = new List<StreetSVGAnimator>();

        protected override void ToggleDoorVisual(bool on)
        {
            PlayDoorAnimation(on);
        }
        protected virtual void PlayDoorAnimation(bool open)
        {
            StreetSVGAnimator r = null;
            for (int i = 0; i < animators.Count; i++)
            {
                r = animators[i];
                r.direction = open;
                // Opening starts from 0 and closing starts from Duration, so each animation runs
                // its full length from the matching end.
                r.progress = open ? 0 : r.Duration;
                r.Play();
            }
            // Only the last animator in the list gets the completion listener. With an empty list,
            // nothing plays and interaction stays allowed.
            if(r != null)
            {
                r.OnComplete.RemoveListener(OnDoorAnimationComplete);
                r.OnComplete.AddListener(OnDoorAnimationComplete);
                canInteract = false;
            }
        }

        protected virtual void OnDoorAnimationComplete(StreetSVGAnimator animator)
        {
            // Removing the listener here, and before adding it, keeps one callback per toggle.
            animator.OnComplete.RemoveListener(OnDoorAnimationComplete);
            canInteract = true;
        }
    }
}
