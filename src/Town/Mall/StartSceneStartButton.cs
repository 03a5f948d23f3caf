/*
 * Drives the start button. Setup stores the touch callback once and hooks the raycast receiver,
 * while the BoxCollider2D size set by SetSize decides where touches register, with zero for None.
 * ShowVisual scales the button and shadow in, and only then enables the normal hit area and an
 * idle pulse. A press while Normal plays a sound and a grow animation, and presses at any size
 * reach the callback unless a framework screen is open or the grow is still running.
 */
using DG.Tweening;
using DRATEREX.Base;
using DPCommon;
using System;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
	public class StartSceneStartButton : MonoBehaviour
	{
		private Action TouchDelegate;

		[SerializeField]
		private Vector2 normalButtonSize;

		[SerializeField]
		private Vector2 fullScreenSize;

		[SerializeField]
		private Transform startButton;

		[SerializeField]
		private Transform shadow;

		[SerializeField]
		private SoundPlayer soundPlayer;

		private StartButtonSize size = StartButtonSize.None;
		private BoxCollider2D inputCollider;
		private DPRaycastReceiver inputReceiver;

		private Tweener buttonTouchTweener;

		public void Setup( Action touchCallback )
		{
			// A second Setup would add the press handler twice, so it logs and keeps the first
			// callback.
			if( TouchDelegate != null )
			{
				Debug.LogError( "StartSceneStartButton: button is setup already" );
				return;
			}

			TouchDelegate = touchCallback;

			inputCollider = GetComponent<BoxCollider2D>();
			inputReceiver = GetComponent<DPRaycastReceiver>();
			inputReceiver.OnTouchAndRelease += OnButtonPressed;
		}

		public void SetSize( StartButtonSize size )
		{
			// Any size other than FullScreen or Normal leaves the collider at zero size.
			Vector2 newSize = Vector2.zero;

			this.size = size;
			if( size == StartButtonSize.FullScreen )
			{
				newSize = fullScreenSize;
			}
			else if( size == StartButtonSize.Normal )
			{
				newSize = normalButtonSize;
			}

			inputCollider.size = newSize;
		}

		public void HideVisual()
		{
			startButton.localScale = Vector3.zero;
			shadow.localScale = Vector3.zero;
		}

		public void ShowVisual()
		{
			// Keeps the collider at zero during the scale-in so the button cannot be pressed
			// mid-animation; OnScaleComplete enables it.
			SetSize( StartButtonSize.None );

			startButton.DOScale( Vector3.one, 1f ).SetEase( Ease.OutBack ).OnComplete( OnScaleComplete );
			shadow.DOScale( Vector3.one, 1f ).SetEase( Ease.OutBack );
		}

		private void OnDestroy()
		{
			startButton.DOKill( false );
			shadow.DOKill( false );
		}

		private void OnScaleComplete()
		{
			SetSize( StartButtonSize.Normal );
			PlayIdle();
		}

		private void PlayIdle()
		{
			// Pulses between scale 1 and 1.1, one second each way.
			startButton.DOScale( Vector3.one * 1.1f, 1f ).SetEase( Ease.InOutQuad ).SetLoops( -1, LoopType.Yoyo );
			shadow.DOScale( Vector3.one * 1.1f, 1f ).SetEase( Ease.InOutQuad ).SetLoops( -1, LoopType.Yoyo );
		}

		private void OnButtonPressed( DPRaycastHit hit )
		{
			// buttonTouchTweener is non-null only during the 0.45-second grow, so presses during
			// it are ignored.
			if( DPBase.IsOnScreen || buttonTouchTweener != null )
			{
				return;
			}

			if( size == StartButtonSize.Normal )
			{
				TryPlayStartButtonSound();

				// Killing the idle loops and resetting the scale makes the grow run from 1 to 1.2
				// rather than from partway through a pulse.
				startButton.DOKill( false );
				shadow.DOKill( false );

				startButton.localScale = Vector3.one;
				shadow.localScale = Vector3.one;

				buttonTouchTweener = startButton.DOScale( Vector3.one * 1.2f, 0.45f ).OnComplete( ()=>
					{
						buttonTouchTweener = null;
					} );

				shadow.DOScale( Vector3.one * 1.2f, 0.45f );
			}

			// FullScreen presses skip the sound and the animation but still reach the callback.
			SendButtonPressedEvent();
		}

		private void TryPlayStartButtonSound()
		{
			if( soundPlayer != null )
			{
				soundPlayer.Play( "StartButton" );
			}
		}

		private void SendButtonPressedEvent()
		{
			if( TouchDelegate != null )
			{
				TouchDelegate();
			}
		}
	}
}
