using System;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Reads the town's remote settings: the season, and the store link of each game per platform.
    /// </summary>
    public static class RemoteSettingsHelper
    {
        private const string SeasonKey = "TownSeason";

        public static bool TryGetTownSeason(out TownSeason season)
        {
            season = TownSeason.Normal;
            return RemoteSettings.HasKey(SeasonKey) && Enum.TryParse(RemoteSettings.GetString(SeasonKey), out season);
        }

        /// <summary>
        /// The key is "AppStoreLink_[game]_[platform]", for example AppStoreLink_Street_GOOGLE.
        /// </summary>
        public static bool TryGetAppStoreLink(Games game, PlatformType platform, out string link)
        {
            link = RemoteSettings.GetString("AppStoreLink_" + game + "_" + platform, string.Empty);
            return !string.IsNullOrEmpty(link);
        }
    }
}
