/*
 * Specialises an item save record as a picture by copying the shared item fields and adding raw
 * picture bytes.
 */
namespace DRATEREX.Town.Core
{
    public class CameraPictureSaveData : ItemSaveData
    {
        public byte[] picture;

        /// <summary>
        /// picture stays null until the caller assigns it.
        /// </summary>
        public CameraPictureSaveData(ItemSaveData baseData) : base(baseData)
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
