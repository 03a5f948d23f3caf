using System.Collections;
using System.Collections.Generic;
using DRATEREX.Town.Core;
using UnityEngine;

/// <summary>
/// This script handle the curtain animations and the equipment swapping when needed.
/// </summary>
namespace DRATEREX.Town.Mall {
    public class ClothShopFittingRoom : ActionAreaAttachSlot {
        [SerializeField] private GameObject openCollider;
        [SerializeField] private GameObject closeCollider;
        [SerializeField] private StreetSVGAnimator openAnimator;
        [SerializeField] private BoxCollider2D characterSlotCollider;
        [SerializeField] private GameObject blockingMask;

        private bool busy;
        /// <summary>
        /// Flips after each equip, so when both hands hold the same kind, the hand that wins
        /// alternates.
        /// </summary>
        private bool swapLeftHandFirst;

        /// <summary>
        /// Verifies if the animal should trigger the sequence.
        /// </summary>
        /// <param name="itemDraggable">Animal wanted to know.</param>
        /// <returns>Boolean to check condition.</returns>
        private bool animalShouldTriggerSequence(ItemDraggable itemDraggable) {
            Animal animal = itemDraggable as Animal;
            if (animal == null) {
                return false;
            }
            if (animal.LeftHandArea.PossessedObjects.Count > 0) {
                return true;
            }
            if (animal.RightHandArea.PossessedObjects.Count > 0) {
                return true;
            }
            return false;
        }


        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false) {
            // Only an exact Animal can enter, and only while the slot is free; base checks are not
            // applied.
            return !IsSlotTaken() && item.GetType() == typeof(Animal);
        }

        /// <summary>
        /// When an item is attached to an area this method is called. Main method to call the sequence.
        /// </summary>
        /// <param name="itemDraggable">Reference to the item attached.</param>
        protected override void OnItemPositioned(ItemDraggable itemDraggable) {
            // Only an animal holding something starts the sequence, and only then does base
            // handling run.
            if (!animalShouldTriggerSequence(itemDraggable)) {
                return;
            }
            TriggerSequence();
            base.OnItemPositioned(itemDraggable);
        }

        /// <summary>
        /// Makes the animation for the boxes
        /// </summary>
        public void TriggerSequence() {
            Animal animal = null;
            // A sequence started here always checks the left hand first; Touch does not reset
            // this.
            swapLeftHandFirst = true;

            if (possessedObjects.Count > 0) {
                animal = possessedObjects[0] as Animal;
            }

            if (animal == null) {
                return;
            }


            // Opening first means the sequence always plays a close and then a reopen.
            if (!IsOpen()) {
                SetCurtainOpen(true);
            }
            StartCoroutine(OpenSequence(animal));
        }

        /// <summary>
        /// Toggle status of the open/close objects and play the curtain animation.
        /// </summary>
        /// <param name="open">Boolean to set the final frame.</param>
        private void SetCurtainOpen(bool open) {
            if (open) {
                // Opening plays at 9 fps and closing at 16 fps.
                openAnimator.FramePerSecond = 9f;
                LocalSceneManager.Instance.SoundPlayer.Play("ClothesShop_Curtain_Open", transform);
            }
            else {
                openAnimator.FramePerSecond = 16f;
                LocalSceneManager.Instance.SoundPlayer.Play("ClothesShop_Curtain_Close", transform);
            }

            // The curtain state lives in the animator direction: true means closed, and IsOpen
            // reads it back.
            openAnimator.direction = !open;
            openAnimator.Play();
            // Animals can enter or leave only while open; the touch colliders swap so the one
            // shown matches the state.
            characterSlotCollider.enabled = open;
            openCollider.SetActive(!open);
            closeCollider.SetActive(open);
        }

        /// <summary>
        /// Method to verify is its open, using the curtain status. (!open).
        /// </summary>
        private bool IsOpen() {
            return !openAnimator.direction;
        }

        /// <summary>
        /// Coroutine sequence
        /// </summary>
        private IEnumerator OpenSequence(Animal animal)
        {
            busy = true;
            // The mask covers the room and busy makes Touch ignore taps until the curtain reopens.
            blockingMask.SetActive(true);
            if (IsOpen()) {
                SetCurtainOpen(false);
            }
            // The curtain stays closed 0.5 s before the swap and 0.5 s after it.
            yield return new WaitForSeconds(0.5f);
            TryEquipClothes(animal);
            yield return new WaitForSeconds(0.5f);
            SetCurtainOpen(true);
            blockingMask.SetActive(false);
            busy = false;
        }

        /// <summary>
        /// Method called via clicked on the curtain
        /// </summary>
        public void Touch()
        {
            if (busy)
            {
                return;
            }
            Animal animal = null;
            if (possessedObjects.Count > 0)
            {
                animal = possessedObjects[0] as Animal;
            }

            if (animal != null)
            {
                // With an animal inside, a tap replays the full swap without resetting which hand
                // goes first.
                SetCurtainOpen(true);
                StartCoroutine(OpenSequence(animal));
                return;
            }

            if (IsOpen())
            {
                SetCurtainOpen(false);
            }
            else
            {
                SetCurtainOpen(true);
            }
        }

        /// <summary>
        /// This method checks all items and equip if is needed. Change the item and change the attach system so its never aware of what you're doing.
        /// 
        /// I am turning "auto redirect" on and off to handle some bugs with this action. There ir a point on not re-arranging all the related items attached from the animal when
        /// you are re-equiping an item. In that case the item is not attached where its meant to, since the animal it's busy inside the swapping fitting room.
        /// </summary>
        /// <param name="animal">Reference to the curtain area to get all the actionareas attacb.</param>
        public void TryEquipClothes(Animal animal) {
            bool wearable = false;
            bool glasses = false;
            bool hat = false;
            var hatArea = animal.HatArea;
            var wearArea = animal.ClothesArea;
            var glassesArea = animal.GlassesArea;

            List<ActionAreaAnimalHandSlot> hands = new List<ActionAreaAnimalHandSlot>();
            if (swapLeftHandFirst)
            {
                hands.Add(animal.LeftHandArea);
                hands.Add(animal.RightHandArea);
            }
            else
            {
                hands.Add(animal.RightHandArea);
                hands.Add(animal.LeftHandArea);
            }
            foreach (var handArea in hands) {
                // Wrapped items stay in the hand.
                if (handArea.PossessedObjects.Count > 0 && !(handArea.PossessedObjects[0] as ItemDraggable).IsWrapped()) {
                    ItemDraggable item = handArea.PossessedObjects[0] as ItemDraggable;

                    // Types match exactly, and each kind moves at most once per call, so a second
                    // hat stays in its hand.
                    if (!hat && item.GetType() == typeof(ItemHat)) {
                        hat = true;
                        // The hat leaves the hand first and then attaches without a tween; glasses
                        // do the same.
                        handArea.InterruptAction(item);
                        hatArea.TriggerAction(item, false);
                    }
                    else if (!glasses && item.GetType() == typeof(ItemGlasses)) {
                        glasses = true;
                        handArea.InterruptAction(item);
                        glassesArea.TriggerAction(item, false);
                    }
                    else if (!wearable && item.GetType() == typeof(ItemWearable)) {
                        wearable = true;
                        // Auto-redirect is off only during this call and is restored right after.
                        wearArea.AutoRedirectOldCloth = false;
                        wearArea.TriggerAction(item);
                        wearArea.AutoRedirectOldCloth = true;
                    }
                }
            }
            swapLeftHandFirst = !swapLeftHandFirst;
        }

        /// <summary>
        /// Just a simple validation to return the animal. Used by ActionAreaClothesRedirect
        /// </summary>
        public Animal HasAnimalInside()
        {
            // Returns null when the room is empty or the occupant is not an Animal.
            if (possessedObjects.Count < 1)
                return null;
            return possessedObjects[0] as Animal;
        }

    }
}
