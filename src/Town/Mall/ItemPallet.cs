/*
 * Keeps a pallet's own slot and its item area mutually exclusive. While something fills the pallet
 * slot, the item area and its linker are turned off; while the item area holds anything, the
 * pallet slot is turned off. The attach and detach callbacks keep this in step, and ToggleObject
 * applies it again whenever the pallet becomes active.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
    public class ItemPallet : ItemDraggable
    {
        [SerializeField] private ActionAreaAttachSlot palletSlot;
        [SerializeField] private ActionAreaAttach itemArea;
        [SerializeField] private ActionAreaLink itemAreaLinker;

        protected override void OnItemAttachedToOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemAttachedToOwnedArea(area, item);

            if (area == palletSlot)
            {
                ToggleItemArea(false);
            }
            else
            {
                TogglePalletSlot(false);
            }
        }

        protected override void OnItemDetachedFromOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemDetachedFromOwnedArea(area, item);
            
            if (area == palletSlot)
            {
                ToggleItemArea(true);
            }
            else if (itemArea.PossessedObjects.Count <= 0)
            {
                TogglePalletSlot(true);
            }
        }

        public override void ToggleObject(ObjectState state, bool withChildren = true)
        {
            base.ToggleObject(state, withChildren);

            if(state == ObjectState.Active)
            {
                // The slot is checked first, so when it is taken only the item area is turned off.
                if(palletSlot.IsSlotTaken())
                {
                    ToggleItemArea(false);
                }
                else if (itemArea.PossessedObjects.Count > 0)
                {
                    TogglePalletSlot(false);
                }
            }
        }

        private void ToggleItemArea(bool isEnable)
        {
            itemArea.ToggleArea(isEnable ? ObjectState.Active : ObjectState.InActive);
            itemAreaLinker.ToggleArea(isEnable ? ObjectState.Active : ObjectState.InActive);
        }

        private void TogglePalletSlot(bool isEnable)
        {
            palletSlot.ToggleArea(isEnable ? ObjectState.Active : ObjectState.InActive);
        }

    }
}
