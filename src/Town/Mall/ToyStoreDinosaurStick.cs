/*
 * On touch, plays the lever Animation unless it is already running, plus its sound. The touch lock
 * stays held until OnAnimationFinish runs.
 */
namespace DRATEREX.Town.Mall
{
	using DRATEREX.Town.Core;
	using UnityEngine;

	public class ToyStoreDinosaurStick : ToyStoreDinosaurController
	{
		private Animation stickAnimation;


		protected override void DoInitialize()
		{
			base.DoInitialize();
			stickAnimation = GetComponent<Animation>();
		}


		protected override void OnTouchAnimation()
		{
			if (!stickAnimation.isPlaying)
			{
				stickAnimation.Play();
			}
			LocalSceneManager.Instance.SoundPlayer.Play("ToyStore_Lever", transform);
		}


		private void OnAnimationFinish()
		{
			OnTouchAnimationFinish();
		}
	}
}
