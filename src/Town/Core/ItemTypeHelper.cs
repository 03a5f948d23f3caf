namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Tells which game a location id belongs to.
    /// </summary>
    public static class ItemTypeHelper
    {
        public static string GetGameName(int locationId)
        {
            return ((Games)LocationTypeHelper.GetGameId(locationId)).ToString();
        }
    }
}
