/*
 * Lets the player drag a hose that sprays water and then glides back to where it started. A tap,
 * no longer than 0.2 s from drag start to end, toggles the spray; holding longer turns the spray
 * on while dragging and off on release. While dragged, camera movement is locked and the hose
 * draws 10 sorting orders above its normal one. Initialize must run before any drag, since it
 * records the home position, subscribes to the drag events and finds the renderer.
 */
using UnityEngine;
using DG.Tweening;
using DPCommon;
using DRATEREX.Town.Core;
using SVGImporter;

namespace DRATEREX.Town.Mall
{
	public class WashingHose : MonoBehaviour, IInitializeable
	{
		[SerializeField] private DPDrag2D drag;
		[SerializeField] private EffectController particle;

		private bool isPlayingWaterEffect;
		private float dragStartTime;
		private float tapTriggerTime = 0.2f;
		private Tween moveBackTween;
		private Vector3 initPosition;
		private int soundID = -1;

		private SVGRenderer render;
		private Renderer particleRender;
		/// <summary>
		/// -1 means the renderer's own order has not been captured yet; it is read once, on the
		/// first drag.
		/// </summary>
		private int originalSortingOrder = -1;

		#region IInitializeable implementation
		public void Initialize()
		{
			initPosition = transform.position;

			drag.OnDragStart += OnDragStart;
			drag.OnDragging += OnDragging;
			drag.OnDragEnd += OnDragStop;

			render = GetComponentInChildren<SVGRenderer>();
		}
		#endregion

		private void OnDestroy()
		{
			drag.OnDragStart -= OnDragStart;
			drag.OnDragging -= OnDragging;
			drag.OnDragEnd -= OnDragStop;

			if (moveBackTween != null)
				moveBackTween.Kill();
		}

		private void OnDragStart(DPDrag drag)
		{
			LocalSceneManager.Instance.CameraController.LockCameraMovement();

			dragStartTime = Time.time;

			if (moveBackTween != null)
				moveBackTween.Kill();

			if (originalSortingOrder == -1)
				originalSortingOrder = render.sortingOrder;

			// set sorting above everything
			SetRenderSortingOrder(originalSortingOrder + 10);
		}

		private void OnDragging(DPDrag drag)
		{
			if (isPlayingWaterEffect == false && Time.time - dragStartTime > tapTriggerTime)
				ToggleWaterEffect(true);
		}

		private void OnDragStop(DPDrag drag)
		{
			LocalSceneManager.Instance.CameraController.UnlockCameraMovement();

			// E.g. a 0.1 s tap with water off turns it on and leaves it on; a 0.5 s drag already
			// turned it on in OnDragging and turns it off here.
			if (Time.time - dragStartTime <= tapTriggerTime)
				ToggleWaterEffect(!isPlayingWaterEffect);
			else
				ToggleWaterEffect(false);

			dragStartTime = 0f;
			SetRenderSortingOrder(originalSortingOrder);

			MoveBack();
		}

		/// <summary>
		/// particleRender is found only on the first ToggleWaterEffect, so before that only the
		/// hose's order changes; e.g. an original order of 5 gives 15 while dragged and 14 for the
		/// particles.
		/// </summary>
		private void SetRenderSortingOrder(int order)
		{
			render.sortingOrder = order;

			// particles at least 1 below washing hose
			if (particleRender != null)
				particleRender.sortingOrder = order - 1;
		}

		private void ToggleWaterEffect(bool isOn)
		{
			if (isOn)
			{
				soundID = LocalSceneManager.Instance.SoundPlayer.Play("General_Shower");
				particle.Play();
			}
			else
			{
				if (soundID != -1)
					LocalSceneManager.Instance.SoundPlayer.Stop(soundID);
				particle.Stop();
			}
			// we do this here cause swirl emitters are deactivated OnEnabled
			// so we need to get the references after enabling the effect
			if (particleRender == null)
				particleRender = particle.GetComponentInChildren<Renderer>();

			isPlayingWaterEffect = isOn;
		}

		private void MoveBack()
		{
			// Returns over 1 s to the position recorded in Initialize. The reference is kept so
			// OnDestroy, or the next drag, can kill a running return.
			moveBackTween = transform.DOMove(initPosition, 1f).OnComplete(OnMovedBack);
		}

		private void OnMovedBack()
		{
			// Cleared so later null checks skip killing a finished tween.
			moveBackTween = null;
		}
	}
}
