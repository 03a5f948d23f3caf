/*
 * Camera save record with a position and FloorIndex.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class CameraSaveData : SaveData
    {
        public Vector3 Position;
        public int FloorIndex;
        /// <summary>
        /// SaveData() runs first and sets both location ids; baseData then overwrites only
        /// DefaultLocationId, so LocationId stays the current location.
        /// </summary>
        public CameraSaveData(SaveData baseData)
        {
            UniqueId = baseData.UniqueId;
            DefaultLocationId = baseData.DefaultLocationId;
        }

    }
}
