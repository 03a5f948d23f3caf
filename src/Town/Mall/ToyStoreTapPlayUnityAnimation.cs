/*
 * Plays a legacy Animation on tap unless it is already playing, then stops the sound and effect
 * once the clip's length has elapsed.
 */
using UnityEngine;

namespace DRATEREX.Town.Mall
{
	public class ToyStoreTapPlayUnityAnimation : TapPlayAnimationInteract
	{
		[SerializeField]
		private Animation animation;

		protected override bool CanPlayAnimation()
		{
			return animation != null && !animation.isPlaying;
		}

		protected override void DoPlayAnimation()
		{
			// Start animation.
			animation.Play();

			// Called by name after the clip's length in seconds.
			Invoke("OnAnimationFinish", animation.clip.length);
		}

		private void OnAnimationFinish()
		{
			StopSoundAndEffect();
		}
	}
}
