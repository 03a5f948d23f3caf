/*
 * Specialises an item save record as a drinkable by copying the shared item fields and adding an
 * empty flag and liquid colour.
 */
using UnityEngine;

namespace DRATEREX.Town.Core 
{ 
    public class DrinkableSaveData : ItemSaveData
    {
        public bool isEmpty;
        public Color liquidColor;
        /// <summary>
        /// Until assigned, isEmpty is false and liquidColor is all zeros, which is transparent
        /// black.
        /// </summary>
        public DrinkableSaveData(ItemSaveData baseData) : base(baseData)
        {
            UniqueId = baseData.UniqueId;
            DefaultLocationId = baseData.DefaultLocationId;
            ItemId = baseData.ItemId;
            LocationId = baseData.LocationId;
            Position = baseData.Position;
            LocalPosition = baseData.LocalPosition;
            EffectSaveData = baseData.EffectSaveData;
        }
    }
}
