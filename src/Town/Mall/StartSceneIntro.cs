/*
 * Runs the start-scene intro as a small state machine. Play moves the camera from its start point
 * to its end point, then the three animals play their walk-in clips while a shared Animation
 * drives the scene. Animation events call OnPandaMoveInFinish and OnAnimalMoveInFinish, and the
 * latter marks the intro finished and invokes the completion callback once. Update starts the door
 * animation a quarter of the way through the shared clip. Skip jumps every part to its end pose
 * and can suppress the callback.
 */
using Core = DRATEREX.Town.Core;
using DG.Tweening;
using System;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
	/// <summary>
	/// Start Scene Intro
	/// </summary>
	public class StartSceneIntro : MonoBehaviour, Core.IAnimationEventListener
	{
		private enum IntroState
		{
			Ready,
			MovingCamera,
			AnimatingAnimal,
			Finished
		}

		/// <summary>
		/// Set by Play; Skip clears it unless asked to send the completion event.
		/// </summary>
		private Action OnIntroCompleted;

		[SerializeField]
		private Camera introCamera;

		[SerializeField]
		private Transform cameraStartPoint;

		[SerializeField]
		private Transform cameraEndPoint;

		[SerializeField]
		private float cameraTransitionTime;

		[SerializeField]
		private StartSceneAnimal drPanda;

		[SerializeField]
		private StartSceneAnimal hoopa;

		[SerializeField]
		private StartSceneAnimal girl;

		[SerializeField]
		private Core.StreetSVGAnimator door;

		[SerializeField]
		private Animation animalAnimation;

		private IntroState currentState;
		/// <summary>
		/// Cleared both when the door starts and when Skip runs first, so Update starts the door at
		/// most once.
		/// </summary>
		private bool canPlayDoorAnimation = true;

		private Tween cameraTween;
		private bool isPlayingAnimation = false;

		public bool IsPlaying
		{
			get
			{
				// Also true in the Ready state before Play, so a tap before the intro starts
				// counts as a skip.
				return ( currentState != IntroState.Finished );
			}
		}

		public void Play( Action completeDelegate )
		{
			// Calls in any other state are ignored, including the new completion delegate.
			if( currentState == IntroState.Ready )
			{
				OnIntroCompleted = completeDelegate;
				currentState = IntroState.MovingCamera;

				cameraTween = introCamera.transform.DOMove( cameraEndPoint.position, cameraTransitionTime );
				cameraTween.SetEase( Ease.InOutCubic );
				cameraTween.OnComplete( OnCameraMovedDown );
			}
		}

		public void Skip( bool sendCompleteEvent = false )
		{
			if( !sendCompleteEvent )
			{
				// With the default false, OnAnimalMoveInFinish below finishes the animals without
				// notifying anyone.
				OnIntroCompleted = null;
			}

			if( currentState == IntroState.MovingCamera )
			{
				// Ends the camera tween so it cannot keep moving the camera after the snap below.
				cameraTween.Complete( false );
			}

			// If the door has already started it is stopped and reset to progress 0; otherwise
			// clearing the flag keeps Update from starting it later.
			if( !canPlayDoorAnimation )
			{
				door.Stop();
				door.progress = 0.0f;
				door.UpdateMesh();
			}
			else
			{
				canPlayDoorAnimation = false;
			}

			introCamera.transform.position = cameraEndPoint.position;

			animalAnimation.Play();
			// Playing and then sampling at normalizedTime 1 poses the scene on the clip's last
			// frame.
			animalAnimation[animalAnimation.clip.name].normalizedTime = 1f;
			animalAnimation.Sample();

			// Calling the event handlers directly applies the end poses; OnAnimalMoveInFinish
			// returns early when already finished, so its animations and callback are not
			// repeated.
			OnPandaMoveInFinish();
			OnAnimalMoveInFinish();
		}

		private void OnCameraMovedDown()
		{
			WalkInAnimals();
		}

		private void Awake()
		{
			introCamera.transform.position = cameraStartPoint.transform.position;

			drPanda.Initialize();
			hoopa.Initialize();
			girl.Initialize();

			// Registers this listener so animation events on animalAnimation reach the two public
			// handlers.
			animalAnimation.GetComponent<Core.AnimationEventRecevier>().AddListener( this );
		}

		private void WalkInAnimals()
		{
			currentState = IntroState.AnimatingAnimal;

			drPanda.PlayAnimation( "Animation_Start_Walk_Panda" );
			hoopa.PlayAnimation( "Animation_Start_Walk_Hoopa" );
			girl.PlayAnimation( "Animation_Start_Walk_Girl" );

			animalAnimation.Play();
			// Enables the door timing check in Update.
			isPlayingAnimation = true;
		}

		/// <summary>
		/// Called by animation event
		/// </summary>
		public void OnPandaMoveInFinish()
		{
			drPanda.StopAnimation( "Animation_Start_Walk_Panda" );
			drPanda.PlayAnimation( "Animation_End_Panda" );
		}

		/// <summary>
		/// Called by animation event
		/// </summary>
		public void OnAnimalMoveInFinish()
		{
			isPlayingAnimation = false;
			// Prevents a second run, such as the animation event arriving after Skip has already
			// finished the intro.
			if( currentState == IntroState.Finished )
			{
				return;
			}

			currentState = IntroState.Finished;

			hoopa.PlayAnimation( "Animation_StartToEnd_Hoopa" );
			// The queued end clips start after the StartToEnd transition clips.
			hoopa.PlayAnimationQueued( "Animation_End_Hoopa" );

			girl.PlayAnimation( "Animation_StartToEnd_Girl" );
			girl.PlayAnimationQueued( "Animation_End_Girl" );

			NotifyIntroCompleted();
		}

		private void Update()
		{
			// For a 4-second clip, the door starts once playback passes 1 second.
			if( isPlayingAnimation && canPlayDoorAnimation && animalAnimation[animalAnimation.clip.name].normalizedTime > 0.25f )
			{
				canPlayDoorAnimation = false;
				PlayDoorAnimation();
			}
		}

		private void PlayDoorAnimation()
		{
			door.Play();
		}

		private void NotifyIntroCompleted()
		{
			if( OnIntroCompleted != null )
			{
				OnIntroCompleted();
			}
		}
	}
}
