using System.Collections.Generic;
using DRATEREX.Base.GameSettings;
using DRATEREX.Base.GameSettings.Core;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// The town's part of the settings: which rows the settings panel shows, what resetting the
    /// game clears, and the sound switched off while a scene is built.
    /// </summary>
    public static class TownGameSettings
    {
        public static void Setup()
        {
            DPGameSettings.UIModulePanelList = new List<string> {
                DPGameSettingsModuleType.MUSIC.ToString().ToLower(),
                DPGameSettingsModuleType.SFX.ToString().ToLower(),
                DPGameSettingsModuleType.ADS.ToString().ToLower(),
                DPGameSettingsModuleType.RESETGAME.ToString().ToLower()
            };

            DPGameSettingsController.OnGameProgressReset -= ResetGameProgress;
            DPGameSettingsController.OnGameProgressReset += ResetGameProgress;
        }

        public static void ToggleSound(bool on)
        {
            AudioListener.volume = on ? 1f : 0f;
        }

        /// <summary>
        /// Deletes the player's save data, so every scene starts again from the defaults.
        /// </summary>
        private static void ResetGameProgress()
        {
            SaveDataManager.DeleteData();
        }
    }
}
