/*
 * Plays an SVG animation on tap unless it is already running, and stops the base class's sound and
 * effect when the animator reports completion.
 */
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall
{
	public class ToyStoreTapPlaySVGAnimation : TapPlayAnimationInteract
	{
		[SerializeField]
		private StreetSVGAnimator animator;

		protected override bool CanPlayAnimation()
		{
			return animator != null && !animator.isPlaying;
		}
			
		protected override void DoPlayAnimation()
		{
			// Start Animation
			animator.OnComplete.AddListener(OnAnimationFinish);
			animator.Restart();
		}

		private void OnAnimationFinish(StreetSVGAnimator animator)
		{
			// Removing the listener keeps it from being added twice on the next tap.
			animator.OnComplete.RemoveListener(OnAnimationFinish);

			StopSoundAndEffect();
		}
	}
}
