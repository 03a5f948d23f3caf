/*
 * Poses a 2D character by tweening the local rotation and position of six transforms with DOTween.
 * Initialize must run first: it records each transform's starting local Euler rotation, which the
 * default, walking and jumping poses tween back to or around. Every public Animate method kills
 * all tweens tracked for the previous pose before starting a new set, many of them looping
 * forever, so only one pose drives the transforms at a time. Every tween or sequence started is
 * kept in one list so a pose switch or OnDestroy can stop it.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall
{
	public class StartSceneAnimalLimpManager : MonoBehaviour, IInitializeable
	{
		[SerializeField] private Transform head;
		[SerializeField] private Transform body;
		[SerializeField] private Transform handLeft;
		[SerializeField] private Transform handRight;
		[SerializeField] private Transform legLeft;
		[SerializeField] private Transform legRight;

		private const float BodyScaleChild = 0.6f;
		private const float BodyScaleNormal = 0.85f;
		private const float HeadPosition = 2.95f;

		/// <summary>
		/// Starting local Euler angles per transform, filled once by Initialize and read through
		/// GetLimpDefaultRotation.
		/// </summary>
		private Dictionary<Transform, Vector3> limpRotationLookUp = new Dictionary<Transform, Vector3>();
		/// <summary>
		/// Tweens and sequences started for the current pose; TryKillLimpTweeners empties it.
		/// </summary>
		private List<Tween> limpTweeners = new List<Tween>();
		private bool isChild = false;

		public bool IsChild
		{ get { return isChild; } }

		#region IInitializeable implementation
		public void Initialize()
		{
			RegisterLimpsDefaultRotation();
		}
		#endregion

		private void RegisterLimpsDefaultRotation()
		{
			// Dictionary.Add throws on a duplicate key, so calling Initialize twice, or two fields
			// holding the same transform, raises an ArgumentException.
			limpRotationLookUp.Add(head, head.localRotation.eulerAngles);
			limpRotationLookUp.Add(body, body.localRotation.eulerAngles);
			limpRotationLookUp.Add(handLeft, handLeft.localRotation.eulerAngles);
			limpRotationLookUp.Add(handRight, handRight.localRotation.eulerAngles);
			limpRotationLookUp.Add(legLeft, legLeft.localRotation.eulerAngles);
			limpRotationLookUp.Add(legRight, legRight.localRotation.eulerAngles);
		}

		/// <summary>
		/// The head is set to local height 2.95 whatever the size; the body is scaled uniformly to
		/// 0.6 when isChild is true and 0.85 otherwise.
		/// </summary>
		public void SetSize(bool isChild)
		{
			this.isChild = isChild;
			head.localPosition = Vector3.up * HeadPosition;
			body.localScale = this.isChild ? Vector3.one * BodyScaleChild : Vector3.one * BodyScaleNormal;
		}

		private void OnDestroy()
		{
			// Stops the tracked tweens so none keep running on this object's transforms after it
			// is destroyed.
			TryKillLimpTweeners();
		}

		#region Tweener management
		private void RegisterLimpTweener(Tween tween)
		{
			if (limpTweeners.Contains(tween) == false)
				limpTweeners.Add(tween);
		}

		private void TryKillLimpTweeners()
		{
			Tween tween = null;
			// Walks from the end so RemoveAt never shifts an entry not yet visited; null entries
			// are removed without a Kill, and the list ends empty.
			int i = limpTweeners.Count;
			while (i-- > 0)
			{
				tween = limpTweeners[i];
				if (tween != null)
					tween.Kill();

				limpTweeners.RemoveAt(i);
			}
		}
		#endregion

		private Vector3 GetLimpDefaultRotation(Transform limp)
		{
			Vector3 defaultRotation = Vector3.zero;
			// TryGetValue leaves Vector3.zero for an unregistered transform, e.g. before
			// Initialize, so poses would then tween toward zero rotation.
			limpRotationLookUp.TryGetValue(limp, out defaultRotation);
			return defaultRotation;
		}

		#region Tween limps animation to different poses
		/// <summary>
		/// Eases each transform back to its recorded rotation and the body to local y 0, over 0.2 s
		/// for head and body and 0.15 s for hands and legs, with no looping.
		/// </summary>
		public void AnimateToDefaultPose()
		{
			TryKillLimpTweeners();
			TweenHeadDefaultRotation();
			TweenBodyDefaultRotation();
			TweenBodyDefaultPosition();
			TweenHandDefaultRotation(handLeft);
			TweenHandDefaultRotation(handRight);
			TweenLegDefaultRotation(legLeft);
			TweenLegDefaultRotation(legRight);
		}

		public void AnimateWalking()
		{
			TryKillLimpTweeners();
			TweenBodyWalkingRotation();
			TweenBodyWalkingUpAndDown();
			TweenHandWalking(handLeft);
			TweenHandWalking(handRight);
			TweenLegWalking(legLeft);
			TweenLegWalking(legRight);
		}

		/// <summary>
		/// With toLeft true the right hand waves, the left hand and leg swing out to the side, and
		/// the right leg returns to rest; body and head lean toward negative z. False mirrors all
		/// of this.
		/// </summary>
		public void AnimateWaving(bool toLeft)
		{
			TryKillLimpTweeners();
			TweenBodyWavingRotation(toLeft);
			TweenHeadWavingRotation(toLeft);
			TweenHandWavingRotation(toLeft ? handRight : handLeft);
			TweenHandOnSideRotation(toLeft ? handLeft : handRight);
			TweenLegDefaultRotation(toLeft ? legRight : legLeft);
			TweenLegOnSideRotation(toLeft ? legLeft : legRight);
		}

		/// <summary>
		/// Always leans body and head toward positive z, waves both hands, keeps the left leg at
		/// rest and swings the right leg out.
		/// </summary>
		public void AnimateWavingBothHands()
		{
			TryKillLimpTweeners();
			TweenBodyWavingRotation(false);
			TweenHeadWavingComboRotation(false);
			TweenHandComboWavingRotation(handRight);
			TweenHandComboWavingRotation(handLeft);
			TweenLegDefaultRotation(legLeft);
			TweenLegOnSideRotation(legRight);
		}

		/// <summary>
		/// The head is not tweened here and keeps whatever rotation it had.
		/// </summary>
		public void AnimateJumping()
		{
			TryKillLimpTweeners();
			TweenBodyJumpingPosition();
			TweenHandJumpingRotation(handLeft);
			TweenHandJumpingRotation(handRight);
			TweenLegJumpingRotation(legLeft);
			TweenLegJumpingRotation(legRight);
		}

		/// <summary>
		/// Snaps all six transforms into a fixed stance with no tween, then bounces only the right
		/// hand.
		/// </summary>
		public void AnimatePlayingBasketballDown()
		{
			TryKillLimpTweeners();
			RotateLimpsToBasketballPosition();
			TweenHandBasketballDownRotation();
		}

		/// <summary>
		/// Only re-tweens the right hand; the other transforms keep whatever pose they were left
		/// in, e.g. the stance set by AnimatePlayingBasketballDown.
		/// </summary>
		public void AnimatePlayingBasketballUp()
		{
			TryKillLimpTweeners();
			TweenHandBasketballUpRotation();
		}
		#endregion

		#region Tween limps to default rotation
		private void TweenHeadDefaultRotation()
		{
			Tween tween = head.DOLocalRotate(GetLimpDefaultRotation(head), 0.2f, RotateMode.Fast)
							  .SetEase(Ease.InOutSine);
			RegisterLimpTweener(tween);
		}

		private void TweenBodyDefaultRotation()
		{
			Tween tween = body.DOLocalRotate(GetLimpDefaultRotation(body), 0.2f, RotateMode.Fast)
							  .SetEase(Ease.InOutSine);
			RegisterLimpTweener(tween);
		}

		private void TweenBodyDefaultPosition()
		{
			Tween tween = body.DOLocalMoveY(0f, 0.2f)
							  .SetEase(Ease.InOutSine);
			RegisterLimpTweener(tween);
		}

		private void TweenHandDefaultRotation(Transform hand)
		{
			Tween tween = hand.DOLocalRotate(GetLimpDefaultRotation(hand), 0.15f, RotateMode.Fast)
							  .SetEase(Ease.InOutSine);
			RegisterLimpTweener(tween);
		}

		private void TweenLegDefaultRotation(Transform leg)
		{
			Tween tween = leg.DOLocalRotate(GetLimpDefaultRotation(leg), 0.15f, RotateMode.Fast)
							 .SetEase(Ease.InOutSine);
			RegisterLimpTweener(tween);
		}
		#endregion

		#region Tween limps to walking position
		private void TweenBodyWalkingRotation()
		{
			// Snaps the body to 2 degrees below its rest z angle, then yoyos to 2 above; e.g. a
			// rest of 0 swings between -2 and 2, 0.2 s each way, forever.
			Vector3 initPos = GetLimpDefaultRotation(body);
			Vector3 dif = new Vector3(0f, 0f, 2f);
			body.localRotation = Quaternion.Euler(initPos - dif);
			Tween tween = body.DOLocalRotate(initPos + dif, 0.2f, RotateMode.Fast)
							  .SetEase(Ease.InOutSine)
							  .SetLoops(-1, LoopType.Yoyo);
			RegisterLimpTweener(tween);
		}

		private void TweenBodyWalkingUpAndDown()
		{
			// Position is reset first so the bob always runs between local y 0 and 0.1.
			body.localPosition = Vector3.zero;
			Tween tween = body.DOLocalMoveY(0.1f, 0.2f)
							  .SetEase(Ease.InOutSine)
							  .SetLoops(-1, LoopType.Yoyo);
			RegisterLimpTweener(tween);
		}

		private void TweenHandWalking(Transform hand)
		{
			bool isLeft = hand == handLeft;
			// Opposite signs swing the hands in opposite directions: from rest, the left goes to
			// +15 degrees z and the right to -15, and back, forever.
			Vector3 diff = !isLeft ? new Vector3(0f, 0f, -15f) : new Vector3(0f, 0f, 15f);
			Vector3 limpDefaultRot = GetLimpDefaultRotation(hand);
			hand.localRotation = Quaternion.Euler(limpDefaultRot);
			Tween tween = hand.DOLocalRotate(limpDefaultRot + diff, 0.15f, RotateMode.Fast)
							  .SetEase(Ease.InOutSine)
							  .SetLoops(-1, LoopType.Yoyo);
			RegisterLimpTweener(tween);
		}

		private void TweenLegWalking(Transform leg)
		{
			bool isLeft = leg == legLeft;
			// Same scheme as the hands, with a wider 20 degree swing.
			Vector3 diff = !isLeft ? new Vector3(0f, 0f, -20f) : new Vector3(0f, 0f, 20f);
			Vector3 limpDefaultRot = GetLimpDefaultRotation(leg);
			leg.localRotation = Quaternion.Euler(limpDefaultRot);
			Tween tween = leg.DOLocalRotate(limpDefaultRot + diff, 0.15f, RotateMode.Fast)
							 .SetEase(Ease.InOutSine)
							 .SetLoops(-1, LoopType.Yoyo);
			RegisterLimpTweener(tween);
		}
		#endregion

		#region Tween limps to waving position
		private void TweenBodyWavingRotation(bool toLeft)
		{
			// The lean is absolute, -10 or 10 degrees z, not relative to the recorded rest
			// rotation.
			Tween tween = body.DOLocalRotate(new Vector3(0f, 0f, toLeft ? -10f : 10f), 0.2f, RotateMode.Fast)
							  .SetEase(Ease.InOutSine);
			RegisterLimpTweener(tween);
		}

		private void TweenHeadWavingRotation(bool toLeft)
		{
			Tween tween = head.DOLocalRotate(new Vector3(0f, 0f, toLeft ? -8f : 8f), 0.2f)
							  .SetEase(Ease.InOutSine);
			RegisterLimpTweener(tween);
		}

		private void TweenHeadWavingComboRotation(bool toLeft)
		{
			Tween tween = head.DOLocalRotate(new Vector3(0f, 0f, toLeft ? -2f : 2f), 0.2f)
							  .SetEase(Ease.InOutSine);
			RegisterLimpTweener(tween);
		}

		private void TweenHandWavingRotation(Transform hand)
		{
			bool isLeft = hand == handLeft;
			// The start angle is snapped first so each yoyo runs over a fixed 30 degree arc: left
			// 0 to 30, right 180 to 150.
			hand.localRotation = Quaternion.Euler(isLeft ? Vector3.zero : new Vector3(0f, 0f, 180f));
			Tween tween = hand.DOLocalRotate(new Vector3(0f, 0f, isLeft ? 30f : 150f), 0.2f, RotateMode.Fast)
							  .SetEase(Ease.InOutSine)
							  .SetLoops(-1, LoopType.Yoyo);
			RegisterLimpTweener(tween);
		}

		private void TweenHandComboWavingRotation(Transform hand)
		{
			bool isLeft = hand == handLeft;
			// Slower variant over a 20 degree arc: left 0 to 20, right 190 to 170, 0.3 s each way.
			hand.localRotation = Quaternion.Euler(isLeft ? Vector3.zero : new Vector3(0f, 0f, 190f));
			Tween tween = hand.DOLocalRotate(new Vector3(0f, 0f, isLeft ? 20f : 170f), 0.3f, RotateMode.Fast)
							  .SetEase(Ease.InOutSine)
							  .SetLoops(-1, LoopType.Yoyo);
			RegisterLimpTweener(tween);
		}

		private void TweenHandOnSideRotation(Transform hand)
		{
			bool isLeft = hand == handLeft;
			// A single non-looping move to a fixed side angle per hand, not derived from the
			// recorded rest rotation.
			Tween tween = hand.DOLocalRotate(new Vector3(0f, 0f, isLeft ? 332f : 208f), 0.15f, RotateMode.Fast)
							  .SetEase(Ease.InOutSine);
			RegisterLimpTweener(tween);
		}

		private void TweenLegOnSideRotation(Transform leg)
		{
			bool isLeft = leg == legLeft;
			Tween tween = leg.DOLocalRotate(new Vector3(0f, 0f, isLeft ? 305f : 235f), 0.15f, RotateMode.Fast)
							 .SetEase(Ease.InOutSine);
			RegisterLimpTweener(tween);
		}
		#endregion

		#region Tween limps to jumping position
		/// <summary>
		/// Up 2 units in 0.35 s and down in 0.35 s, restarting forever: a 0.7 s cycle that the hand
		/// sequence (0.35 + 0.35) and the leg sequence (0.25 + 0.2 pause + 0.25) also last, so all
		/// stay in step.
		/// </summary>
		private void TweenBodyJumpingPosition()
		{
			Sequence sequence = DOTween.Sequence();
			// Rotation and position are reset so the loop starts from rest even when switching
			// from a leaning or bobbing pose.
			body.localRotation = Quaternion.Euler(GetLimpDefaultRotation(body));
			body.localPosition = Vector3.zero;
			Tween upTween = body.DOLocalMoveY(2f, 0.35f)
								.SetEase(Ease.InOutSine);
			Tween downTween = body.DOLocalMoveY(0f, 0.35f)
								  .SetEase(Ease.InSine);
			sequence.Append(upTween)
					.Append(downTween)
					.SetLoops(-1);
			// Only the sequence is tracked; killing it also stops the tweens appended to it.
			RegisterLimpTweener(sequence);
		}

		private void TweenHandJumpingRotation(Transform hand)
		{
			bool isLeft = hand == handLeft;
			Sequence sequence = DOTween.Sequence();
			hand.localRotation = Quaternion.Euler(GetLimpDefaultRotation(hand));
			// Left hand rises to 10 degrees z and right to 170, then both return to their recorded
			// rest rotation.
			Tween startTween = hand.DOLocalRotate(new Vector3(0f, 0f, isLeft ? 10f : 170f), 0.35f, RotateMode.Fast)
								   .SetEase(Ease.InOutSine);
			Tween endTween = hand.DOLocalRotate(GetLimpDefaultRotation(hand), 0.35f, RotateMode.Fast)
								   .SetEase(Ease.InOutSine);

			sequence.Append(startTween)
					.Append(endTween)
					.SetLoops(-1);
			RegisterLimpTweener(sequence);
		}

		private void TweenLegJumpingRotation(Transform leg)
		{
			bool isLeft = leg == legLeft;
			Sequence sequence = DOTween.Sequence();
			leg.localRotation = Quaternion.Euler(GetLimpDefaultRotation(leg));
			Tween upTween = leg.DOLocalRotate(new Vector3(0f, 0f, isLeft ? 290 : 250), 0.25f, RotateMode.Fast)
							   .SetEase(Ease.OutSine);
			Tween downTween = leg.DOLocalRotate(GetLimpDefaultRotation(leg), 0.25f, RotateMode.Fast)
								 .SetEase(Ease.InSine);

			sequence.Append(upTween)
					.AppendInterval(0.2f)
					.Append(downTween)
					.SetLoops(-1);
			RegisterLimpTweener(sequence);
		}
		#endregion

		#region Tween limps to playing basketball position
		private void RotateLimpsToBasketballPosition()
		{
			// Fixed absolute angles applied instantly, ignoring the rotations recorded by
			// Initialize.
			head.localRotation = Quaternion.Euler(new Vector3(0f, 0f,  8f));
			body.localRotation = Quaternion.Euler(new Vector3(0f, 0f,  6f));

			handLeft.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 328f));
			handRight.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 190f));

			legLeft.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 285f));
			legRight.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 264f));
		}

		private void TweenHandBasketballDownRotation()
		{
			// Snapped to 190 to match the stance, then yoyos between 190 and 220, 0.15 s each way.
			handRight.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 190f));
			Tween tween = handRight.DOLocalRotate(new Vector3(0f, 0f, 220f), 0.15f, RotateMode.Fast)
								   .SetEase(Ease.OutSine)
								   .SetLoops(-1, LoopType.Yoyo);
			RegisterLimpTweener(tween);
		}

		private void TweenHandBasketballUpRotation()
		{
			Sequence sequence = DOTween.Sequence();
			// Starts at 210, the angle downTween ends on, so each restart continues without a
			// jump; one cycle is 0.15 + 0.15 + 0.4 + 0.1 = 0.8 s.
			handRight.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 210f));
			Tween upTween = handRight.DOLocalRotate(new Vector3(0f, 0f, 170f), 0.15f, RotateMode.Fast)
								   .SetEase(Ease.OutSine);
			Tween middleTween = handRight.DOLocalRotate(new Vector3(0f, 0f, 195f), 0.15f, RotateMode.Fast)
								   .SetEase(Ease.OutSine);
			Tween downTween = handRight.DOLocalRotate(new Vector3(0f, 0f, 210f), 0.1f, RotateMode.Fast)
								   .SetEase(Ease.OutSine);

			sequence.Append(upTween)
					.Append(middleTween)
					.AppendInterval(0.4f)
					.Append(downTween)
					.SetLoops(-1, LoopType.Restart);
			RegisterLimpTweener(sequence);
		}
		#endregion
	}
}
