/*
 * A draggable comb that, while dragged unwrapped, raycasts at its position for hair-change areas.
 * Entering one starts the effect tinted with the first hit's hair color and starts a custom item
 * sound. Leaving all of them, ending the drag or disabling the object stops both.
 * IsDraggingOverAnimals keeps each of these from running again every frame.
 */
using System.Collections.Generic;
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall {
    public class ShoppingMallHairSalonComb : ItemDraggable {
        [SerializeField]
        private EffectController effect;

        private bool IsDraggingOverAnimals;

        [SerializeField]
        private string itemUseSound = "Item_Sound";
        private int soundID = -1;

        protected override void HandleOnDraggingSpecificActions() {
            base.HandleOnDraggingSpecificActions();
            if (IsWrapped()) { return; }
            List<ActionAreaChangeHair> results = new List<ActionAreaChangeHair>();
            // The hits come back unsorted, so with overlapping areas the color comes from
            // whichever area is first in the list.
            if (SortedRaycaster.RaycastForwardUnsorted(transform.position, -1, out results) && results.Count > 0 && !IsDraggingOverAnimals) {
                Play(results[0].GetHairColor());
            }
            if (results.Count < 1 && IsDraggingOverAnimals) {
                Stop();
            }
        }

        protected override void HandleOnDragEndSpecificActions() {
            base.HandleOnDragEndSpecificActions();
            if (IsDraggingOverAnimals) {
                Stop();
            }
        }

        private void Play(Color c) {
            effect.Play(c);
            IsDraggingOverAnimals = true;
            soundID = ItemSoundManager.Instance.PlayCustomItemSound(itemUseSound, transform);
        }

        private void Stop() {
            effect.Stop();
            IsDraggingOverAnimals = false;
            // soundID stays -1 until Play has run, so no sound is stopped before one was started.
            if (soundID != -1) {
                ItemSoundManager.Instance.StopCustomItemSound(soundID);
            }
        }

        private void OnDisable() {
            Stop();
        }
    }
}
