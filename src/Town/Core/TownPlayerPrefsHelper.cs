/*
 * Each flag is an int in PlayerPrefs, read again on every property access and written as 1 or 0
 * with an immediate PlayerPrefs.Save. The shared instance holds no state of its own.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// The town's flags kept in PlayerPrefs: whether the game runs for the first time, and whether
    /// the opening of each game's portal was seen.
    /// </summary>
    public class TownPlayerPrefsHelper
    {
        private const string FirstRunEverKey = "Town.FirstRunEver";
        private const string SeenMallOpeningKey = "Town.SeenMallOpening";
        private const string SeenStreetOpeningKey = "Town.SeenStreetOpening";

        private static TownPlayerPrefsHelper instance;

        public static TownPlayerPrefsHelper Instance {
            get {
                if (instance == null) {
                    instance = new TownPlayerPrefsHelper();
                }
                return instance;
            }
        }

        public bool firstRunEver {
            // A missing key reads as 1, so the game counts as running for the first time until
            // SaveFirstRunEver(false) is called.
            get { return PlayerPrefs.GetInt(FirstRunEverKey, 1) != 0; }
        }

        public bool seenMallOpening {
            // A missing key reads as 0, meaning not seen.
            get { return PlayerPrefs.GetInt(SeenMallOpeningKey, 0) != 0; }
        }

        public bool seenStreetOpening {
            get { return PlayerPrefs.GetInt(SeenStreetOpeningKey, 0) != 0; }
        }

        public void SaveFirstRunEver(bool value)
        {
            Save(FirstRunEverKey, value);
        }

        public void SaveSeenMallOpening(bool value)
        {
            Save(SeenMallOpeningKey, value);
        }

        public void SaveSeenStreetOpening(bool value)
        {
            Save(SeenStreetOpeningKey, value);
        }

        private static void Save(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
            // Flushes to disk on every write instead of waiting for the app to quit.
            PlayerPrefs.Save();
        }
    }
}
