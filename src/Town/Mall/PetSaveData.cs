/*
 * Save data for a pet that adds the pet type. The constructor copies the ids, locations, positions
 * and effect data from the base item data after the base constructor runs.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
    public class PetSaveData : ItemSaveData
    {
        public ItemPetType petType;

        public PetSaveData(ItemSaveData baseData) : base(baseData)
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
