using System;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// The saved state of a placed item: which item it is, where it stands in the world and, when
    /// it is held by an owner, where it sits on that owner, plus its wrapping.
    /// </summary>
    [Serializable]
    public class ItemSaveData : SaveData
    {
        public int ItemId;
        public PositionData Position;
        public LocalPositionData LocalPosition;
        public EffectSaveData EffectSaveData;

        public ItemSaveData()
        {
        }

        /// <summary>
        /// Takes the ids of any save data, and the item fields too when it is item data.
        /// </summary>
        public ItemSaveData(SaveData baseData)
        {
            UniqueId = baseData.UniqueId;
            LocationId = baseData.LocationId;
            DefaultLocationId = baseData.DefaultLocationId;

            ItemSaveData itemData = baseData as ItemSaveData;
            if (itemData != null) {
                ItemId = itemData.ItemId;
                Position = itemData.Position;
                LocalPosition = itemData.LocalPosition;
                EffectSaveData = itemData.EffectSaveData;
            }
        }
    }
}
