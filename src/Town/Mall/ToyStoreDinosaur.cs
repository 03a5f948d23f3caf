/*
 * Runs a toy-store dinosaur whose activities each pair a touch controller with an animation.
 * Touching one hides the dinosaur's own renderer and plays that activity's animation, effect and
 * sound. Every activity shares one ToyStoreDinosaurState, so while any of them runs, Busy blocks
 * the rest. When its animation completes, the activity clears Busy and the dinosaur reappears.
 */
namespace DRATEREX.Town.Mall
{
	using System;
	using DRATEREX.Town.Core;
	using SVGImporter;
	using UnityEngine;


	public class ToyStoreDinosaur : SaveableObjectStatic
	{
		[SerializeField]
		private ToyStoreDinosaurActivity[] activitys;

		[SerializeField]
		private SVGRenderer dinosaurRender;

		private ToyStoreDinosaurState state;


		public override void Initialize()
		{
			base.Initialize();
			// In the editor only the base initialization runs; activities are wired up in play
			// mode alone.
			if (!Application.isPlaying)
			{
				return;
			}
			state = new ToyStoreDinosaurState
			{
				Busy = false
			};
			for (int i = 0; i < activitys.Length; i++)
			{
				activitys[i].Setup(state, OnActivityToggleState);
			}
		}


		private void OnActivityToggleState(bool active)
		{
			state.Busy = active;
			dinosaurRender.enabled = !active;
		}
	}


	public class ToyStoreDinosaurState
	{
		public bool Busy;
	}

	[Serializable]
	public class ToyStoreDinosaurActivity
	{
		[SerializeField]
		private StreetSVGAnimator animator;

		[SerializeField]
		private ToyStoreDinosaurController controller;

		[SerializeField]
		private string soundName;

		[SerializeField]
		private EffectController effect;

		private SVGRenderer svgRender;

		private ToyStoreDinosaurState dinosaurState;
		private Action<bool> ToggleActiveDelegate;


		public void Setup(ToyStoreDinosaurState dinosaurState, Action<bool> activeCallback)
		{
			this.dinosaurState = dinosaurState;
			ToggleActiveDelegate = activeCallback;
			controller.Setup(OnControllerTouch);
			// The activity's renderer starts hidden and is shown only while its animation plays.
			svgRender = animator.GetComponent<SVGRenderer>();
			svgRender.enabled = false;
			svgRender.meshRenderer.enabled = false;
		}


		private void OnControllerTouch()
		{
			if (CanInteract())
			{
				Interact();
			}
		}


		private bool CanInteract()
		{
			// A touch is ignored while any activity holds Busy or while this animator is still
			// playing.
			return !(dinosaurState.Busy || animator.isPlaying);
		}


		private void Interact()
		{
			svgRender.enabled = true;
			animator.Restart();
			if (effect != null)
			{
				effect.Play(0f);
			}
			if (soundName != string.Empty)
			{
				LocalSceneManager.Instance.SoundPlayer.Play(soundName, animator.transform);
			}
			// The listener removes itself on completion, so each interaction subscribes exactly
			// once.
			animator.OnComplete.AddListener(OnAnimationFinish);
			TriggerEvent(true);
		}


		private void OnAnimationFinish(StreetSVGAnimator animator)
		{
			animator.OnComplete.RemoveListener(OnAnimationFinish);
			TriggerEvent(false);
			svgRender.enabled = false;
		}


		private void TriggerEvent(bool active)
		{
			if (ToggleActiveDelegate != null)
			{
				ToggleActiveDelegate(active);
			}
		}
	}
}
