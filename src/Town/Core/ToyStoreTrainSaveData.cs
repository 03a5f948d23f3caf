using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// The toy train: where it is on its track and whether it drives.
    /// </summary>
    public class ToyStoreTrainSaveData : SaveData
    {
        public Vector3 LocalPosition;
        public bool Driving;

        public ToyStoreTrainSaveData()
        {
        }

        public ToyStoreTrainSaveData(SaveData baseData)
        {
            UniqueId = baseData.UniqueId;
            LocationId = baseData.LocationId;
            DefaultLocationId = baseData.DefaultLocationId;
        }
    }
}
