namespace DRATEREX.Town.Core
{
    /// <summary>
    /// The link that opens each game of the town on the device.
    /// </summary>
    public static class TownApplicationLinkerHelper
    {
        public static string GetAppURL(Games game)
        {
            return "town" + game.ToString().ToLowerInvariant() + "://";
        }
    }
}
