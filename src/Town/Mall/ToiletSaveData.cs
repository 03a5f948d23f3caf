/*
 * Save data for a toilet holding an open flag; the constructor copies only the unique and default
 * location ids.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Mall   
{
    public class ToiletSaveData : SaveData
    {
        public bool isOpen;

        public ToiletSaveData(SaveData baseData)
        {
            this.UniqueId = baseData.UniqueId;
            this.DefaultLocationId = baseData.DefaultLocationId;
        }
    }
}
