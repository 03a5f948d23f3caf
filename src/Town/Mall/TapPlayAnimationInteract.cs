/*
 * A tap-driven base: each touch asks the overridable CanPlayAnimation whether to proceed, then
 * runs DoPlayAnimation and starts an optional sound and visual effect. Subclasses end the cycle by
 * calling StopSoundAndEffect when their animation finishes. The soundId handle is shared between
 * the start and stop paths, so the sound is started at most once per cycle and can be stopped
 * later.
 */
using UnityEngine;
using DPCommon;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall
{
	public class TapPlayAnimationInteract : SaveableObjectStatic
	{
		[SerializeField]
		private DPRaycastReceiver touchReceiver;

		[SerializeField]
		private EffectController effect;

		[SerializeField]
		private string soundName;

		/// <summary>
		/// Null while no sound from this object is playing; set by PlaySoundAndEffect and cleared
		/// by StopSoundAndEffect.
		/// </summary>
		private int? soundId;

		public override void Initialize()
		{
			base.Initialize();

			// Touches are only heard after Initialize runs, since this is the only subscription.
			touchReceiver.OnTouch += HandleOnTouch;
		}
			
		private void HandleOnTouch(DPRaycastHit touch)
		{
			TryPlayAnimation();
		}

		protected void TryPlayAnimation()
		{
			if (CanPlayAnimation())
			{
				DoPlayAnimation();

				PlaySoundAndEffect();
			}
		}

		protected virtual bool CanPlayAnimation()
		{
			return true;
		}

		protected virtual void DoPlayAnimation()
		{
		}

		protected virtual void PlaySoundAndEffect()
		{
			// Looping sound effect
			if (soundName != string.Empty && soundId == null)
			{
				soundId = LocalSceneManager.Instance.SoundPlayer.Play(soundName, transform);
			}

			// Looping visual effect
			if (effect != null)
			{
				effect.Play();
			}
		}

		protected virtual void StopSoundAndEffect()
		{
			// Looping sound effect
			if (soundName != string.Empty && soundId != null)
			{
				LocalSceneManager.Instance.SoundPlayer.Stop(soundId.Value);
				soundId = null;
			}

			// Looping visual effect
			if (effect != null)
			{
				effect.Stop();
			}
		}
			
	}
}
