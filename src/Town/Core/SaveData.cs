/*
 * Base record holding an id and location ids; the native game name derives from DefaultLocationId.
 */
namespace DRATEREX.Town.Core
{
    public class SaveData
    {
        public string UniqueId;
        public int LocationId;
        public int DefaultLocationId;

        public string NativeGame
        {
            get
            {
                // Recomputed on every read from DefaultLocationId, not LocationId.
                return ItemTypeHelper.GetGameName(DefaultLocationId);
            }
        }

        public SaveData()
        {
            // Derived constructors run this first, so any id they copy in replaces these.
            DefaultLocationId = LocationTypeHelper.GetCurrentLocationId();
            LocationId = LocationTypeHelper.GetCurrentLocationId();
        }
    }
}
