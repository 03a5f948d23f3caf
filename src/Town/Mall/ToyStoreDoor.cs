/*
 * A mall toy-store door that opens or closes when the player touches one of its two raycast
 * receivers, driving every door animator and playing a sound. Initialize must run first: it stores
 * the toggle callback and subscribes to both receivers' touch events. Touch toggles are ignored
 * while an animation runs. The callback learns about closing as soon as it starts, but about
 * opening only once it finishes. OnDoorClosed fires when closing completes.
 */
using System;
using DG.Tweening;
using DRATEREX.Town.Core;
using UnityEngine;
using DPCommon;

namespace DRATEREX.Town.Mall
{
	public class ToyStoreDoor : MonoBehaviour
	{
		public bool IsOpen
		{
			get { return isOpen; }
		}

		[SerializeField]
		private bool isOpen = true;

		public Action OnDoorClosed;

		private Action<bool> ToggleDelegatee;

		[SerializeField]
		private DPRaycastReceiver openCollider;
		[SerializeField]
		private DPRaycastReceiver closedCollider;

		[SerializeField]
		private StreetSVGAnimator[] doors;

		[SerializeField]
		private string openSound;
		[SerializeField]
		private string closeSound;

		/// <summary>
		/// Set at animation start and cleared by the finish handlers. Only touch toggles check it;
		/// Open and Close bypass it.
		/// </summary>
		private bool animating;

		public void Initialize(Action<bool> toggleCallback)
		{
			ToggleDelegatee = toggleCallback;

			openCollider.OnTouch += HandleOnTouch;
			closedCollider.OnTouch += HandleOnTouch;

		}

		public void Open(bool withAnimation = true)
		{
			if (withAnimation)
				OpenWithAnimation();
			else
				OpenImmediately();
		}

		public void Close(bool withAnimation = true)
		{
			if (withAnimation)
				CloseWithAnimation();
			else
				CloseImmediately();
		}

		private void HandleOnTouch(DPRaycastHit touch)
		{
			ToggleCurtain();
		}

		private void ToggleCurtain()
		{
			if (!animating)
			{
				if (isOpen)
					CloseWithAnimation();
				else
					OpenWithAnimation();
			}
		}

		private void OpenWithAnimation()
		{
			animating = true;
			// Neither receiver is enabled during opening, because the open collider is off while
			// closed and is re-enabled only in OnOpenFinish.
			ToggleClosedCollider(false);

			// Only the first animator's completion is awaited, so the finish handler runs once per
			// transition and removes its own listener.
			doors[0].OnComplete.AddListener(OnOpenFinish);
			foreach (var door in doors)
			{
				// Opening plays from the end backwards toward 0, the value OpenImmediately sets
				// for the open state.
				door.progress = door.Duration;
				door.direction = false;
				door.Play();
			}

			LocalSceneManager.Instance.SoundPlayer.Play(openSound, transform);
		}

		private void OpenImmediately()
		{
			ToggleClosedCollider(false);

			foreach (var door in doors)
			{
				door.progress = 0;
				door.UpdateMesh();
			}

			// Passing null tells the finish handler there is no listener to remove.
			OnOpenFinish(null);
		}

		private void OnOpenFinish(StreetSVGAnimator streetSVGAnimator)
		{
			if (streetSVGAnimator != null)
			{
				streetSVGAnimator.OnComplete.RemoveListener(OnOpenFinish);
			}

			ToggleOpenCollider(true);

			isOpen = true;
			if (ToggleDelegatee != null) ToggleDelegatee(IsOpen);

			animating = false;
		}

		private void CloseWithAnimation()
		{
			animating = true;
			// Closing reports the new state right away, before the animation plays.
			isOpen = false;

			ToggleOpenCollider(false);

			if (ToggleDelegatee != null) ToggleDelegatee(IsOpen);

			doors[0].OnComplete.AddListener(OnCloseFinsih);
			foreach (var door in doors)
			{
				// Closing plays forward from 0 up to Duration, the closed pose CloseImmediately
				// sets.
				door.progress = 0;
				door.direction = true;
				door.Play();
			}

			LocalSceneManager.Instance.SoundPlayer.Play(closeSound, transform);
		}

		private void CloseImmediately()
		{
			isOpen = false;

			ToggleOpenCollider(false);

			if (ToggleDelegatee != null) ToggleDelegatee(IsOpen);

			foreach (var door in doors)
			{
				door.progress = door.Duration;
				door.UpdateMesh();
			}

			OnCloseFinsih(null);

		}

		private void OnCloseFinsih(StreetSVGAnimator streetSVGAnimator)
		{
			if (streetSVGAnimator != null)
			{
				streetSVGAnimator.OnComplete.RemoveListener(OnCloseFinsih);
			}

			ToggleClosedCollider(true);

			if (OnDoorClosed != null) OnDoorClosed();


			animating = false;
		}

		void ToggleOpenCollider(bool on)
		{
			// Every Collider2D on the receiver object is switched together.
			var openColliders = openCollider.GetComponents<Collider2D>();

			foreach (var openCol in openColliders)
			{
				openCol.enabled = on;
			}
		}

		void ToggleClosedCollider(bool on)
		{
			var closedColiders = closedCollider.GetComponents<Collider2D>();
			foreach (var closedCol in closedColiders)
			{
				closedCol.enabled = on;
			}
		}


	}
}
