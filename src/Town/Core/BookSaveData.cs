/*
 * Specialises an item save record as a book by copying the shared item fields and adding bookType.
 */
namespace DRATEREX.Town.Core 
{ 
    public class BookSaveData : ItemSaveData
    {
        public BookItemTypes bookType;
        /// <summary>
        /// bookType keeps its enum default until the caller assigns it.
        /// </summary>
        public BookSaveData(ItemSaveData baseData):base(baseData)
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
