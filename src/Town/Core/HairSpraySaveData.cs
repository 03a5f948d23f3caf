/*
 * Specialises an item save record as a hair spray by copying the shared item fields and adding
 * sprayColor.
 */
namespace DRATEREX.Town.Core
{
    public class HairSpraySaveData : ItemSaveData
    {
        public AnimalHairColorType sprayColor;
        /// <summary>
        /// sprayColor keeps its enum default until the caller assigns it.
        /// </summary>
        public HairSpraySaveData(ItemSaveData baseData):base(baseData)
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
