/*
 * Specialises an item save record as a consumable by copying the shared item fields and adding
 * foodType and foodSVGIndex.
 */
namespace DRATEREX.Town.Core
{
    public class ConsumeableSaveData : ItemSaveData
    {
        public FoodItemTypes foodType;
        public int foodSVGIndex;
        /// <summary>
        /// Neither added field is set here; foodSVGIndex stays 0 until assigned.
        /// </summary>
        public ConsumeableSaveData(ItemSaveData baseData):base(baseData)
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
