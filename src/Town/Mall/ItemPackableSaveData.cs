/*
 * Item save data with an added Packed flag.
 */
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall
{
    public class ItemPackableSaveData : ItemSaveData
    {
        public bool Packed;

        public ItemPackableSaveData(ItemSaveData itemData) : base(itemData)
        {
        }
    }
}
