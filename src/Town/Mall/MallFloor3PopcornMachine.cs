/*
 * A popcorn machine that can be switched on and off. While it runs, it fills the popcorn box held
 * in its slot area. The running flag is saved in PopcornMachineData. On load, the machine reaches
 * the saved state through the same Toggle a player uses, so animations and effects match it.
 */
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall
{
    public class PopcornMachineData : SaveData
    {
        public bool isRunning;

        public PopcornMachineData(SaveData baseData)
        {
            UniqueId = baseData.UniqueId;
            DefaultLocationId = baseData.DefaultLocationId;
        }
    }

    public class MallFloor3PopcornMachine : SaveableObjectStatic
    {
        #region Properties & Variables

        [SerializeField]
        private StreetSVGAnimator bowlAnimation;

        [SerializeField]
        private EffectController flowOutEffect;

        private bool isRunning;

        private ActionAreaAttachSlot fillArea;

        #endregion

        #region Public Methods

        public override void Initialize()
        {
            base.Initialize();
            // The machine's first owned area must be the popcorn box slot.
            fillArea = ownedAreas[0] as ActionAreaAttachSlot;
        }

        /// <summary>
        /// Flips the running state and starts or stops the bowl animation and the flow effect to
        /// match.
        /// </summary>
        public void Toggle()
        {
            isRunning = !isRunning;
            if (isRunning)
            {
                bowlAnimation.Play();
                flowOutEffect.Play();
                // A box already sitting in the slot when the machine starts is filled at once.
                TryToFillPopcornBox();
            }
            else
            {
                bowlAnimation.Stop();
                flowOutEffect.Stop();
            }
        }

        #endregion

        #region Private Action

        protected override void OnItemHoveringInOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemHoveringInOwnedArea(area, item);
            // A box hovered or attached while the machine runs is filled; when the machine is off,
            // nothing happens.
            TryToFillPopcornBox();
        }

        protected override void OnItemAttachedToOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemAttachedToOwnedArea(area, item);
            TryToFillPopcornBox();
        }

        private void TryToFillPopcornBox()
        {
            // Requires both a running machine and an occupied slot. The first possessed object is
            // assumed to be an ItemPopcornBox.
            if (isRunning && fillArea.PossessedObjects.Count > 0)
            {
                (fillArea.PossessedObjects[0] as ItemPopcornBox).Fill();
            }
        }

        public override void ApplySaveData(SaveData data)
        {
            base.ApplySaveData(data);
            var popcornMachineData = (PopcornMachineData)data;
            // Toggles only when the state differs, so loading a stopped machine into a stopped one
            // changes nothing.
            if (isRunning != popcornMachineData.isRunning)
            {
                Toggle();
            }
        }

        public override SaveData GetSaveData()
        {
            var popcornMachineData = new PopcornMachineData(base.GetSaveData());
            popcornMachineData.isRunning = isRunning;
            return popcornMachineData;
        }

        #endregion
    }
}
