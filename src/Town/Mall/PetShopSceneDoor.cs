/*
 * Plays the door's open or close SVG animation instead of the base animator. The chosen animation
 * is activated, the other is deactivated, and it restarts from progress 0. OnDoorAnimationComplete
 * is removed before being added to its OnComplete, so repeated plays register it only once.
 * canInteract is cleared when the animation starts.
 */
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall
{
    public class PetShopSceneDoor : SceneDoorByAnimator
    {
        [SerializeField]
        private StreetSVGAnimator openAnimation;
        [SerializeField]
        private StreetSVGAnimator closeAnimation;

        protected override void PlayDoorAnimation(bool open)
        {
            var on = open ? openAnimation : closeAnimation;
            var off = open ? closeAnimation : openAnimation;

            off.gameObject.SetActive(false);
            on.gameObject.SetActive(true);

            on.progress = 0;
            on.Play();
            on.OnComplete.RemoveListener(OnDoorAnimationComplete);
            on.OnComplete.AddListener(OnDoorAnimationComplete);

            canInteract = false;
        }
    }
}
