using System;
using UnityEngine.SceneManagement;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Location ids are a game's number plus a scene's number, e.g. Mall (20000) + ShoppingMall
    /// (100) = 20100. A location's scene is named after its scene enum member, the start scenes
    /// are "start", and the shared street is "SharedStreet".
    /// </summary>
    public static class LocationTypeHelper
    {
        public const string StartSceneName = "start";
        public const string SharedStreetSceneName = "SharedStreet";

        public static int GetCurrentLocationId()
        {
            return GetLocationId(GetCurrentSceneName());
        }

        public static string GetCurrentSceneName()
        {
            return SceneManager.GetActiveScene().name;
        }

        public static int GetLocationId(string sceneName)
        {
            int game = (int)LinkerGameGlobalManager.GameName;
            if (sceneName == StartSceneName) {
                return game;
            }
            if (sceneName == SharedStreetSceneName) {
                return (int)Games.Shared;
            }

            MallScenes mallScene;
            if (Enum.TryParse(sceneName, out mallScene)) {
                return (int)Games.Mall + (int)mallScene;
            }
            StreetScenes streetScene;
            if (Enum.TryParse(sceneName, out streetScene)) {
                return (int)Games.Street + (int)streetScene;
            }
            return game;
        }

        /// <summary>
        /// The game's number of a location id: 20100 is in the Mall, 20000.
        /// </summary>
        public static int GetGameId(int locationId)
        {
            return locationId / 10000 * 10000;
        }

        /// <summary>
        /// The scene of a location id, or null when no scene has that id.
        /// </summary>
        public static string GetSceneName(int locationId)
        {
            int game = GetGameId(locationId);
            int scene = locationId - game;
            if (game == (int)Games.Shared) {
                return SharedStreetSceneName;
            }
            if (scene == 0) {
                return StartSceneName;
            }
            if (game == (int)Games.Mall && Enum.IsDefined(typeof(MallScenes), scene)) {
                return ((MallScenes)scene).ToString();
            }
            if (game == (int)Games.Street && Enum.IsDefined(typeof(StreetScenes), scene)) {
                return ((StreetScenes)scene).ToString();
            }
            return null;
        }
    }
}
