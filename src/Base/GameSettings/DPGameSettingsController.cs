using System;
using DRATEREX.Base.GameSettings.Core;

namespace DRATEREX.Base.GameSettings
{
    /// <summary>
    /// Changes and reads the player's settings, and tells listeners of each change and of a reset.
    /// </summary>
    public static class DPGameSettingsController
    {
        public static event Action<DPGameSettingsModuleType> OnSettingsDataChangedWithType;

        /// <summary>
        /// Raised when the player confirms resetting the game; the game clears its progress.
        /// </summary>
        public static event Action OnGameProgressReset;

        public static void ChangeModuleState(DPGameSettingsModuleType type, bool enabled)
        {
            DPGameSettingsData data = DPGameSettings.Instance.SavedSettings;
            switch (type) {
                case DPGameSettingsModuleType.MUSIC:
                    data.musicEnabled = enabled;
                    break;
                case DPGameSettingsModuleType.SFX:
                    data.sfxEnabled = enabled;
                    break;
                case DPGameSettingsModuleType.ADS:
                    data.adsEnabled = enabled;
                    break;
                case DPGameSettingsModuleType.CUSTOM:
                    data.customEnabled = enabled;
                    break;
                default:
                    return;
            }
            DPGameSettings.Instance.Save(data);

            if (OnSettingsDataChangedWithType != null) {
                OnSettingsDataChangedWithType(type);
            }
        }

        public static bool GetModuleStatus(DPGameSettingsModuleType type)
        {
            DPGameSettingsData data = DPGameSettings.Instance.SavedSettings;
            switch (type) {
                case DPGameSettingsModuleType.MUSIC:
                    return data.musicEnabled;
                case DPGameSettingsModuleType.SFX:
                    return data.sfxEnabled;
                case DPGameSettingsModuleType.ADS:
                    return data.adsEnabled;
                case DPGameSettingsModuleType.CUSTOM:
                    return data.customEnabled;
                default:
                    return false;
            }
        }

        public static void ResetGameProgress()
        {
            if (OnGameProgressReset != null) {
                OnGameProgressReset();
            }
        }

        /// <summary>
        /// The promo switch of the settings panel shows or hides the cross promotion.
        /// </summary>
        public static bool ShouldShowCrossPromotion()
        {
            return GetModuleStatus(DPGameSettingsModuleType.ADS);
        }
    }
}
