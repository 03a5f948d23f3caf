/*
 * Runs a popcorn machine with two buttons: one toggles the machine and the other fills a bucket.
 * Turning on activates the bucket slot, plays the particle effect and requests a sound. Turning
 * off deactivates the slot and stops both. Filling only happens while the machine is on with a
 * bucket in the slot. It takes as many items from the storage area as the bucket has empty slots
 * and hands them to the bucket.
 */
using UnityEngine;
using System.Collections.Generic;
using DPCommon;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall
{
    public class CinemaPopcornMachine : SaveableObjectStatic
    {
        [SerializeField]
        private DPRaycastReceiver machineButton;
        [SerializeField]
        private DPRaycastReceiver popcornButton;
        [SerializeField]
        private StreetSVGAnimator animator;
        [SerializeField]
        private EffectController particle;
        [SerializeField]
        private ActionAreaAttachSlot popcornBucketSlot;
        [SerializeField]
        private ActionAreaAttach popcornStorageArea;

        /// <summary>
        /// Starts false and flips on each machine-button touch; the TurnOff in Initialize sets the
        /// visuals to match.
        /// </summary>
        private bool on;
        /// <summary>
        /// Id of the running sound, or null, so TurnOn never starts a second one and TurnOff never
        /// stops one twice.
        /// </summary>
        private int? soundId;

        public override void Initialize()
        {
            base.Initialize();
            machineButton.OnTouch += HandleOnMachineButtonTouch;
            popcornButton.OnTouch += HandleOnPopcornButtonTouch;

            TurnOff();
        }

        private void HandleOnMachineButtonTouch(DPCommon.DPRaycastHit touch)
        {
            ToggleMachine();
        }

        private void HandleOnPopcornButtonTouch(DPCommon.DPRaycastHit touch)
        {
            TryFillPopcorn();
        }

        /// <summary>
        /// Toggles the machine.
        /// </summary>
        private void ToggleMachine()
        {
            on = !on;

            if (on)
            {
                TurnOn();
            }
            else
            {
                TurnOff();
            }
        }

        private void TurnOn()
        {
            popcornBucketSlot.ToggleArea(ObjectState.Active, true);
            particle.Play();

            if (!soundId.HasValue)
            {
                soundId = LocalSceneManager.Instance.SoundPlayer.Play(string.Empty, transform);
            }
        }

        private void TurnOff()
        {
            popcornBucketSlot.ToggleArea(ObjectState.InActive, true);
            particle.Stop();

            if (soundId.HasValue)
            {
                LocalSceneManager.Instance.SoundPlayer.Stop(soundId.Value);
                soundId = null;
            }
        }

        #region POPCORN
        private void TryFillPopcorn()
        {
            // When the machine is off or the slot is empty, the popcorn button does nothing.
            if (on && popcornBucketSlot.PossessedObjects.Count > 0)
            {
                // Only a CinemaPopcornBucket is filled; any other occupant casts to null and is
                // skipped.
                var popcornBucket = popcornBucketSlot.PossessedObjects[0] as CinemaPopcornBucket;
                if (popcornBucket != null)
                {
                    // Asks for exactly as many popcorns as the bucket can take. With 4 empty slots
                    // and 2 stored, Fill gets a list of 2.
                    popcornBucket.Fill(GetPopcorns(popcornBucket.GetEmptySlotCount()));
                }
            }
        }

        /// <summary>
        /// Returns up to amount items from the front of storage, released from it first so only one
        /// area holds them. For example, amount 5 with 3 stored gives 3, and zero gives an empty
        /// list. Entries that are not ItemDraggable come back as null.
        /// </summary>
        private List<ItemDraggable> GetPopcorns(int amount)
        {
            List<ItemDraggable> list = new List<ItemDraggable>();

            for (var i = 0; i < amount && i < popcornStorageArea.PossessedObjects.Count; i++)
            {
                list.Add(popcornStorageArea.PossessedObjects[i] as ItemDraggable);
            }

            // Collecting and releasing happen in separate loops, so the first loop reads the
            // storage list before any release touches it.
            foreach (var popcorn in list)
            {
                popcornStorageArea.InterruptAction(popcorn);
            }

            return list;
        }

        #endregion
    }
}
