/*
 * Flies a toy rocket through a state machine. Launch moves it from StandBy to Raising, a climb to
 * 3 units above the launch point. Flying follows, hopping between random points in the fly area
 * until a randomly chosen time passes and it heads to destination. Then comes Exploded, and after
 * 2 seconds it returns to StandBy. The owner gets callbacks at the raise point, on exploding and
 * on resetting. Motion steers a pointer toward the target and eases the rocket after it.
 */
using DG.Tweening;
using DRATEREX.Town.Core;
using System;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
	public class ToyStoreRocket : MonoBehaviour
	{
		private Action RaiseDelegate;

		private Action ExplodeDelegate;

		private Action ResetDelegate;

		[SerializeField]
		private SortedRendererController sortedRendererController;

		[SerializeField]
		private EffectController fire;

		[SerializeField]
		private EffectController explode;

		[SerializeField]
		private float maxSpeed;

		[SerializeField]
		private float maxAngularSpeed;

		[SerializeField]
		private float acceleration;

		[SerializeField]
		private float minFlyTime;

		[SerializeField]
		private float maxFlyTime;

		[SerializeField]
		private ToyStoreRocketFlyArea flyArea;

		[SerializeField]
		private Transform destination;

		[SerializeField]
		private Transform model;

		[SerializeField]
		private StreetSVGAnimator animator;

		private State state = State.StandBy;

		private Vector3 currentVelocity;

		private Vector3 targetVelocity;

		private float forwardSpeed;

		private float rotateSpeed;

		private Vector3 targetPosition;

		private Vector3 pointer;

		private float flyTime;

		private float flyToEndPositionTIme;

		private int? flySoundID;


		private void OnDestroy()
		{
			model.DOKill();
		}


		public void Launch(Action raiseCallback, Action explodeCallback, Action resetCallback)
		{
			// Launch is ignored unless the rocket is at rest.
			if (state != State.StandBy)
			{
				return;
			}
			RaiseDelegate = raiseCallback;
			ExplodeDelegate = explodeCallback;
			ResetDelegate = resetCallback;
			state = State.Raising;
			currentVelocity = Vector3.zero;
			forwardSpeed = 0f;
			rotateSpeed = 0f;
			flyTime = 0f;
			// An inverted range is replaced, and kept, by doubling the minimum: min 3 and max 1
			// become 3 to 6.
			if (maxFlyTime < minFlyTime)
			{
				maxFlyTime = minFlyTime * 2f;
			}
			flyToEndPositionTIme = UnityEngine.Random.Range(minFlyTime, maxFlyTime);
			targetPosition = transform.position + new Vector3(0f, 3f, 0f);
			pointer = transform.position;
			animator.Restart();
			if (fire != null)
			{
				fire.Play(0f);
			}
			LocalSceneManager.Instance.SoundPlayer.Play("ToyStore_Rocket_Launch", transform);
			// The looping fly sound starts only if none is playing; Explode stops it and clears
			// the id.
			if (!flySoundID.HasValue)
			{
				flySoundID = LocalSceneManager.Instance.SoundPlayer.Play("ToyStore_Rocket_Fly", transform);
			}
		}


		public void SetRendererLayerAndOrder(int layer, int order)
		{
			sortedRendererController.SetSortingLayerAndRelativeSortingOrder(layer, order);
		}


		private void Reset()
		{
			// Rewinds the launch animation and regrows the model before returning to StandBy.
			animator.progress = 0f;
			animator.UpdateMesh();
			model.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
			state = State.StandBy;
			LocalSceneManager.Instance.SoundPlayer.Play("ToyStore_Rocket_Land", transform);
		}


		private void Explode()
		{
			state = State.Exploded;
			animator.Stop();
			if (fire != null)
			{
				fire.Stop();
			}
			if (explode != null)
			{
				explode.Play(0f);
			}
			TriggerEvent(ExplodeDelegate);
			model.transform.DOScale(Vector3.zero, 0.2f).SetDelay(0.1f);
			LocalSceneManager.Instance.SoundPlayer.Play("ToyStore_Rocket_Fireworks", transform);
			if (flySoundID.HasValue)
			{
				LocalSceneManager.Instance.SoundPlayer.Stop(flySoundID.Value);
				flySoundID = null;
			}
			// Exploded is not StandBy, so Update keeps moving the rocket toward its last target
			// until OnExplodeFinish resets it two seconds later.
			Invoke("OnExplodeFinish", 2f);
		}


		private void OnExplodeFinish()
		{
			Reset();
			TriggerEvent(ResetDelegate);
		}


		private void OnReachRaiseUpPosition()
		{
			state = State.Flying;
			TriggerEvent(RaiseDelegate);
		}


		private void TriggerEvent(Action rocketEvent)
		{
			if (rocketEvent != null)
			{
				rocketEvent.Invoke();
				rocketEvent = null;
			}
		}


		private void Update()
		{
			if (state != State.StandBy)
			{
				flyTime += Time.deltaTime;
				MoveTowardsTargetPosition();
				if (ReachTargetPosition())
				{
					if (state == State.Raising)
					{
						OnReachRaiseUpPosition();
					}
					else if (state == State.Flying)
					{
						if (IsDestination())
						{
							Explode();
						}
						else
						{
							targetPosition = GetNewTargetPosition();
						}
					}
				}
			}
		}


		private Vector3 GetNewTargetPosition()
		{
			Vector3 position = GetRandomPositionInsideCircle();
			// Once flyTime passes the time picked at launch, the next target is the destination,
			// and reaching it triggers the explosion.
			if (FlyToEndPosition())
			{
				position = destination.position;
			}
			else
			{
				// Random points are redrawn until one lies in the fly area.
				while (!IsInFlyArea(position))
				{
					position = GetRandomPositionInsideCircle();
				}
			}
			return position;
		}


		private bool IsInFlyArea(Vector3 position)
		{
			return flyArea != null && flyArea.IsInFlyArea(position);
		}


		private bool IsDestination()
		{
			return (transform.position - destination.position).sqrMagnitude < 1f;
		}


		private Vector3 GetRandomPositionInsideCircle()
		{
			// Picks a point within a radius-5 disk around a centre 3 units along the rocket's up
			// and 5 to its left or right. For a rocket at the origin facing up, the centre is (5,
			// 3) or (-5, 3).
			Vector3 random = UnityEngine.Random.insideUnitSphere * 5f;
			random.z = 0f;
			return transform.position + transform.up * 3f + transform.right * (UnityEngine.Random.Range(0f, 1f) > 0.5f ? -1f : 1f) * 5f + random;
		}


		private bool FlyToEndPosition()
		{
			return flyTime > flyToEndPositionTIme;
		}


		private bool ReachTargetPosition()
		{
			return (transform.position - targetPosition).sqrMagnitude < 1f;
		}


		private void MoveTowardsTargetPosition()
		{
			forwardSpeed = Mathf.MoveTowards(forwardSpeed, maxSpeed, acceleration * Time.deltaTime);
			// The pointer's speed rises toward maxSpeed while its velocity turns toward the
			// target, both limited by acceleration per second.
			targetVelocity = (targetPosition - pointer).normalized * forwardSpeed;
			currentVelocity = Vector3.MoveTowards(currentVelocity, targetVelocity, acceleration * Time.deltaTime);
			pointer += currentVelocity * Time.deltaTime;
			// The rocket closes 10% of its gap to the pointer each frame, and turns faster the
			// larger the angle: 90° with maxAngularSpeed 4 gives 2.
			transform.position = Vector3.Lerp(transform.position, pointer, 0.1f);
			rotateSpeed = Vector3.Angle(transform.up, pointer - transform.position) / 180f * maxAngularSpeed;
			transform.up = Vector3.MoveTowards(transform.up, (pointer - transform.position).normalized, rotateSpeed * Time.deltaTime);
		}

		private enum State
		{
			StandBy,
			Raising,
			Flying,
			Exploded
		}
	}
}
