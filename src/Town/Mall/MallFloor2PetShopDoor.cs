/*
 * A pet shop door with separate open and close animations. A request is ignored while either
 * animation is running. Otherwise the matching animator is shown and restarted, the other is
 * hidden, and canInteract is cleared.
 */
using UnityEngine;
using DPCommon;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall
{
	public class MallFloor2PetShopDoor : Core.SceneDoorByAnimator 
	{
		[SerializeField]
		private Core.StreetSVGAnimator animatorOpen = null;
		[SerializeField]
		private Core.StreetSVGAnimator animatorClose = null;

		protected override void PlayDoorAnimation( bool open )
		{
            if (animatorOpen.isPlaying || animatorClose.isPlaying)
            {
                return;
            }

            if (open)
			{
				animatorOpen.gameObject.SetActive(true);
				animatorClose.gameObject.SetActive(false);
				animatorOpen.Restart();

                // Removing before adding keeps exactly one completion listener, however often the
                // door is used.
                animatorOpen.OnComplete.RemoveListener(OnDoorAnimationComplete);
                animatorOpen.OnComplete.AddListener(OnDoorAnimationComplete);
            }
			else
			{
                animatorClose.gameObject.SetActive(true);
				animatorOpen.gameObject.SetActive(false);
				animatorClose.Restart();

                animatorClose.OnComplete.RemoveListener(OnDoorAnimationComplete);
                animatorClose.OnComplete.AddListener(OnDoorAnimationComplete);
            }

            canInteract = false;
        }
	}
}
