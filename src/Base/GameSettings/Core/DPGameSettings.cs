/*
 * Stores four on/off settings (music, sound effects, ads and a custom toggle) in PlayerPrefs as 1
 * or 0 under prefixed keys, and reads them back into a new data object each time. One lazily
 * created instance and a static list of panel names are shared by every caller.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Base.GameSettings.Core
{
    /// <summary>
    /// The settings kept across runs, in PlayerPrefs, and what the game lets the settings panel show.
    /// </summary>
    public class DPGameSettings
    {
        /// <summary>
        /// Every key is this prefix plus a setting name, for example "DPGameSettings.music".
        /// </summary>
        private const string PrefsKey = "DPGameSettings.";

        private static DPGameSettings instance;

        /// <summary>
        /// The panels the game shows in the settings window, by their lower-case names.
        /// </summary>
        public static List<string> UIModulePanelList = new List<string>();

        public string customToggleTitle = string.Empty;

        public static DPGameSettings Instance {
            get {
                if (instance == null) {
                    // Created on first use, and the same instance is returned from then on.
                    instance = new DPGameSettings();
                }
                return instance;
            }
        }

        public DPGameSettingsData SavedSettings {
            get {
                // A new object is built on every read. A setting that was never saved keeps the
                // default from DPGameSettingsData's initializer, because that value is passed to
                // Load as the fallback.
                DPGameSettingsData data = new DPGameSettingsData();
                data.musicEnabled = Load("music", data.musicEnabled);
                data.sfxEnabled = Load("sfx", data.sfxEnabled);
                data.adsEnabled = Load("ads", data.adsEnabled);
                data.customEnabled = Load("custom", data.customEnabled);
                return data;
            }
        }

        public void Save(DPGameSettingsData data)
        {
            PlayerPrefs.SetInt(PrefsKey + "music", data.musicEnabled ? 1 : 0);
            PlayerPrefs.SetInt(PrefsKey + "sfx", data.sfxEnabled ? 1 : 0);
            PlayerPrefs.SetInt(PrefsKey + "ads", data.adsEnabled ? 1 : 0);
            PlayerPrefs.SetInt(PrefsKey + "custom", data.customEnabled ? 1 : 0);
            // PlayerPrefs.Save writes the values to storage now rather than waiting for the
            // application to quit.
            PlayerPrefs.Save();
        }

        private static bool Load(string name, bool defaultValue)
        {
            // Any stored value other than 0 reads as true.
            return PlayerPrefs.GetInt(PrefsKey + name, defaultValue ? 1 : 0) != 0;
        }
    }
}
