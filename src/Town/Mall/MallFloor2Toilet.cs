/*
 * Ties a toilet cubicle's door to its bowl, paper and lamp. The bowl's attach callback switches
 * the lamp, and Toggle enables or disables bowl and paper interaction together with this object.
 * Save data records only whether the door is open; loading restores the door and applies Toggle
 * with that value.
 */
using DRATEREX.Town.Core;
using DRATEREX.Town.Street;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
    public class MallFloor2Toilet : SaveableObjectStatic, ICameraBlocker
    {
        [SerializeField] private DoorMechanism door;
        [SerializeField] private MallFloor2ToiletLamp lamp;
        [SerializeField] private MallFloor2ToiletBowl bowl;
        [SerializeField] private MallFloor2ToiletPaper paper;

        public override void Initialize()
        {
            base.Initialize();
            // Removing the handler first keeps a repeated Initialize from registering it twice.
            bowl.delegateOnItemAttached -= OnItemAttachedToBowl;
            bowl.delegateOnItemAttached += OnItemAttachedToBowl;
        }

        void OnItemAttachedToBowl(bool isAttached)
        {
            lamp.Toggle(isAttached);
        }

        public void Toggle(bool isEnable)
        {
            bowl.Toggle(isEnable);
            paper.Toggle(isEnable);
            this.ToggleObject(isEnable ? ObjectState.Active : ObjectState.InActive);
        }

        public override void ApplySaveData(SaveData data)
        {
            base.ApplySaveData(data);
            ToiletSaveData saveData = (ToiletSaveData)data;

            // ToggleDoor flips the door, so it is called only when the saved state differs from
            // the current one.
            if (door.IsOpen != saveData.isOpen)
            {
                door.ToggleDoor();
            }

            Toggle(saveData.isOpen);
        }

        public override SaveData GetSaveData()
        {
            var saveData = new ToiletSaveData(base.GetSaveData());
            saveData.isOpen = door.IsOpen;

            return saveData;
        }
    }
}
