/*
 * Runs a toy train on a wrapping track. Taps start or stop it, and Update moves it from the left
 * limit back to the right end while it plays a choo-choo sound at random 5 to 10 second gaps. Save
 * data restores its position and driving state, and Update does nothing until ApplySaveData has
 * run. Taps are ignored unless the train is more than its stopping distance to the right of the
 * tunnel reference.
 */
using UnityEngine;
using DPCommon;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall
{
	public class ToyStoreTrain : SaveableObjectStatic
	{
		[SerializeField]
		private DPRaycastReceiver touchReceiver;

		[SerializeField]
		private MallVehicle toyTrain;
			
		[SerializeField]
		private Transform leftEnd; // train reset position

		[SerializeField]
		private Transform rightEnd; // train reset position

		[SerializeField]
		private Transform inTunnelReference;

		[SerializeField]
		private EffectController smoke;

		// Countdown, when reach 0, play sound.
		private float resetPoint;
		/// <summary>
		/// At zero or below, the next driving Update plays the sound and draws a new wait of 5 to
		/// 10 seconds.
		/// </summary>
		private float chooChooCountdown;
	
		/// <summary>
		/// Handle of the looping chug sound; null while the sound is not playing.
		/// </summary>
		private int? soundId;

		private Transform trainTransfom;

		private bool initialized = false;

		#region SaveableObjectStatic implementation
		public override void Initialize()
		{
			base.Initialize();

			touchReceiver.OnTouch += HandleOnTouch;

			trainTransfom = toyTrain.transform;
			// Read once, in local space, to match the local x that IsTrainReachLeftLimit compares.
			resetPoint = leftEnd.localPosition.x;
		}

		public override void ApplySaveData(SaveData data)
		{
			base.ApplySaveData(data);
			var saveData = data as ToyStoreTrainSaveData;

			toyTrain.transform.localPosition = saveData.LocalPosition;

			// Drive only when save data indicates.
			if (saveData.Driving)
			{
				StartTrain();
			}

			// Set only here, so a train that never receives save data never wraps or plays the
			// choo-choo.
			initialized = true;
		}

		public override SaveData GetSaveData()
		{
			var saveData = new ToyStoreTrainSaveData(base.GetSaveData());
			saveData.LocalPosition = toyTrain.transform.localPosition;
			saveData.Driving = toyTrain.Driving;

			return saveData;
		}
		#endregion

		private void HandleOnTouch(DPRaycastHit touch)
		{
			if (CanInteract())
			{
				ToggleTrain();
			}
		}

		private bool CanInteract()
		{
			// If train is in the stopping zone that are going to pass the tunnel, ignore this frame
			//				       |___________|<--- stop distance
			//          _train_    inTunnelCenter
			//get off the train here--|    tunnel
			var trainPos = trainTransfom.position;
			// Uses world x; for example, with the tunnel reference at 0 and a stopping distance of
			// 2, a train at x 3 can be toggled and one at 1.5 cannot.
			return (trainPos.x - inTunnelReference.position.x) > toyTrain.StoppingDistance();
		}

		private void ToggleTrain()
		{
			if (toyTrain.Driving)
			{
				StopTrain();
			}
			else
			{
				StartTrain();
			}
		}

		private void StartTrain()
		{
			toyTrain.StartDrive(true);
			// Zero makes the first choo-choo play on the next Update.
			chooChooCountdown = 0f;
			smoke.Play();

			// Chugging Effect
			if (soundId == null)
			{
				// The null check above keeps repeated starts from layering a second chug sound.
				soundId = LocalSceneManager.Instance.SoundPlayer.Play("ToyStore_Train_Chugging", toyTrain.transform);
			}
		}

		private void StopTrain()
		{
			toyTrain.StopDrive();
			smoke.Stop();

			// Stop Chugging
			if (soundId != null)
			{
				LocalSceneManager.Instance.SoundPlayer.Stop(soundId.Value);
				soundId = null;
			}
		}

		void Update()
		{
			if (!initialized)
				return ;

			// Reset train
			if (IsTrainReachLeftLimit())
			{
				// Only x is tested, but the whole local position is replaced by rightEnd's.
				ResetTrainPosition();
			}

			// Choo choo, random interval
			if (toyTrain.Driving)
			{
				if (chooChooCountdown > 0f)
				{
					chooChooCountdown -= Time.deltaTime;
				}
				else
				{
					PlayChooChooSound();

					chooChooCountdown = Random.Range(5f, 10f);
				}
			}

		}
		private void PlayChooChooSound()
		{
			LocalSceneManager.Instance.SoundPlayer.Play("ToyStore_Train_ChooChoo", toyTrain.transform);
		}

		private bool IsTrainReachLeftLimit()
		{
			return trainTransfom.localPosition.x < resetPoint;
		}
			
		private void ResetTrainPosition()
		{
			// Resume to the right
			toyTrain.transform.localPosition = rightEnd.localPosition;
		}
			
	}
}
