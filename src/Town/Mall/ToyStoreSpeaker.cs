/*
 * Toggles stage music on tap. Playing switches the mall music to the toy store track, starts every
 * effect and a looping squash-and-stretch tween on each model. Stopping restores the scene's
 * music, stops the effects and resets the models. ToggleTouch only gates taps; PlayMusic and
 * StopMusic stay callable directly. Initialize must run before taps are heard.
 */
using UnityEngine;
using DG.Tweening;
using DPCommon;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall
{
	public class ToyStoreSpeaker : MonoBehaviour 
	{
		[SerializeField]
		private DPRaycastReceiver[] receivers;

		[SerializeField]
		private EffectController[] effects;

		[SerializeField]
		private Transform[] models;

		private bool on;

		private bool enableTouch = true;

		public bool On { get { return on; } }

		#region Public methods
		public void Initialize()
		{
			for (int i = 0; i < receivers.Length; i++)
			{
				receivers[i].OnTouch += HandleOnTouch;
			}
		}

		void OnDestroy()
		{
			StopAnimation();
		}
		#endregion

		private void HandleOnTouch(DPRaycastHit touch)
		{
			if (enableTouch)
			{
				ToggleMusic();
			}
		}

		private void ToggleMusic()
		{
			if (on)
			{
				StopMusic();
			}
			else
			{
				PlayMusic();
			}
		}

		public void ToggleTouch(bool enable)
		{
			enableTouch = enable;
		}

		public void PlayMusic()
		{
			on = true;
			MallMusicPlayer.PlayMusic(MusicType.ToyStoreStage);

			for (int i = 0; i < effects.Length; i++)
			{
				effects[i].Play();
			}

			PlayAnimation();
		}

		public void StopMusic()
		{
			on = false;
			MallMusicPlayer.PlayLoadedSceneMusic();

			for (int i = 0; i < effects.Length; i++)
			{
				effects[i].Stop();
			}

			StopAnimation();
		}

		private void PlayAnimation()
		{
			// Killing earlier tweens first keeps repeated PlayMusic calls from stacking loops on
			// the same model.
			StopAnimation();

			for (int i = 0; i < models.Length; i++)
			{
				// Loops forever (-1) between the current scale and 1.07 wide by 0.93 tall, taking
				// 0.25 seconds each way.
				models[i].DOScale(new Vector3(1.07f, 0.93f), 0.25f)
						.SetEase(Ease.Linear)
						.SetLoops(-1, LoopType.Yoyo);
			}
		}

		private void StopAnimation()
		{
			for (int i = 0; i < models.Length; i++)
			{
				models[i].DOKill();
				// DOKill leaves the model at whatever scale the tween had reached, so it is
				// snapped back to one.
				models[i].localScale = Vector3.one;
			}
		}
	}
}
