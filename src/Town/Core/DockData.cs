/*
 * Dock save record holding a single position.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class DockData : SaveData
    {
        public Vector3 Position;
        /// <summary>
        /// SaveData() sets both location ids first; baseData then overwrites only
        /// DefaultLocationId, so LocationId stays current.
        /// </summary>
        public DockData(SaveData baseData)
        {
            UniqueId = baseData.UniqueId;
            DefaultLocationId = baseData.DefaultLocationId;
        }
    }

}
