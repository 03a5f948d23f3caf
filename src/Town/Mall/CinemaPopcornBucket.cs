/*
 * A draggable bucket whose owned action areas that are attach slots serve as popcorn places.
 * GetEmptySlotCount counts the slots holding nothing, and Fill puts items into those same slots.
 */
using System.Collections.Generic;
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall {
    public class CinemaPopcornBucket : ItemDraggable {
        public int GetEmptySlotCount() {
            int counter = 0;
            foreach (var areaToOccupy in ownedAreas) {
                var slot = areaToOccupy as ActionAreaAttachSlot;
                if (slot != null) {
                    if (slot.PossessedObjects.Count == 0) {
                        counter++;
                    }
                }
            }
            return counter;
        }

        /// <summary>
        /// Takes items from the front of the caller's list and removes each one it places, so
        /// leftovers stay in the list for the caller. It stops as soon as the list is empty.
        /// </summary>
        public void Fill(List<ItemDraggable> popcorns) {
            foreach (var areaToOccupy in ownedAreas) {
                if (popcorns.Count == 0) {
                    return;
                }

                var slot = areaToOccupy as ActionAreaAttachSlot;
                if (slot != null) {
                    if (slot.PossessedObjects.Count == 0) {
                        slot.ForceTriggerAction(popcorns[0]);
                        popcorns.RemoveAt(0);
                    }
                }
            }
        }
    }
}
