/*
 * Specialises an item save record as a letter box by copying the shared item fields and adding
 * letterID.
 */
namespace DRATEREX.Town.Core
{
    public class LetterBoxSaveData : ItemSaveData
    {
        public int letterID;
        /// <summary>
        /// letterID stays 0 until the caller assigns it.
        /// </summary>
        public LetterBoxSaveData(ItemSaveData baseData) : base(baseData)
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
