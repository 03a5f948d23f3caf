/*
 * An attach area that also calls the machine's OnPickupAPopCorn whenever an item's action here is
 * interrupted.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Mall {
    public class PopCornArea : ActionAreaAttach {
        [SerializeField]
        private PopCornMachine machine;

        protected override void OnActionInterrupted(ItemDraggable itemDraggable) {
            base.OnActionInterrupted(itemDraggable);
            machine.OnPickupAPopCorn();
        }
    }
}
