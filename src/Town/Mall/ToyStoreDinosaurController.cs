/*
 * Base for the dinosaur touch controls. The first touch on the object's DPRaycastReceiver starts
 * the subclass animation and then reports to the owner. Further touches are dropped until the
 * subclass calls OnTouchAnimationFinish.
 */
namespace DRATEREX.Town.Mall
{
	using System;
	using DPCommon;
	using UnityEngine;

	public abstract class ToyStoreDinosaurController : MonoBehaviour
	{
		private Action OnTouchDelegate;

		private bool touching;


		public void Setup(Action onTouchCallback)
		{
			OnTouchDelegate = onTouchCallback;
			GetComponent<DPRaycastReceiver>().OnTouch += HandleOnTouch;
			DoInitialize();
		}


		protected virtual void DoInitialize()
		{
		}


		private void HandleOnTouch(DPRaycastHit touch)
		{
			if (touching)
			{
				return;
			}
			touching = true;
			OnTouchAnimation();
			if (OnTouchDelegate != null)
			{
				OnTouchDelegate();
			}
		}


		protected void OnTouchAnimationFinish()
		{
			touching = false;
		}


		protected abstract void OnTouchAnimation();
	}
}
