/*
 * Static entry points for the settings window and module states, backed by one lazily created
 * instance that persists across scene loads. ShowSettings passes that instance's two handlers to
 * CPSettingsUIManager, which calls them when a toggle changes or a reset is confirmed. The
 * handlers log analytics and forward to DPGameSettingsController. IsPresent reports whether the
 * instance exists without creating it, while Instance, GetModuleStatus and ShowSettings create it
 * on first use.
 */
using DRATEREX.Base.GameSettings;
using DRATEREX.Base.GameSettings.Core;
using DRATEREX.CrossPromotion.Settings.UI;
using DRATEREX.Base;
using UnityEngine;
using System;
using System.Collections.Generic;

namespace DRATEREX.CrossPromotion
{
    public class CPSettingsManager : MonoBehaviour
    {
        public static bool IsPresent { get { return instance != null; } }
        public static CPSettingsManager Instance { get { return GetInstance(); } }

        private static CPSettingsManager instance;
        private string settingsKey;

        #region Public Methods

        /// <summary>
        /// This method get the module state (On/Off) for passed module type.
        /// </summary>
        public static bool GetModuleStatus(DPGameSettingsModuleType type)
        {
            return GetInstance().GetModuleState(type);
        }

        /// <summary>
        /// This method shows the settings.
        /// </summary>
        public static void ShowSettings()
        {
            DPAnalytics.LogEventFlurry("SettingsPage_Enter");
            // The UI holds both handlers once; closing with the back button clears them.
            CPSettingsUIManager.ShowWindow(GetInstance().OnSettingModuleHasChanged, GetInstance().OnResetProgressConfirmed);
        }

        /// <summary>
        /// This method hides the settings.
        /// </summary>
        public static void HideSettings()
        {
            CPSettingsUIManager.HideWindow();
        }

        /// <summary>
        /// This method returns whether cross promotion should be shown.
        /// </summary>
        public static bool ShouldShowCrossPromotion()
        {
            return DPGameSettingsController.ShouldShowCrossPromotion();
        }
        #endregion
        private bool GetModuleState(DPGameSettingsModuleType type)
        {
            // Only ADS, MUSIC and SFX are passed on to the controller. Any other type, such as
            // CUSTOM, returns false, and the error is logged only in debug builds.
            if (type == DPGameSettingsModuleType.ADS)
                return DPGameSettingsController.GetModuleStatus(DPGameSettingsModuleType.ADS);
            else if (type == DPGameSettingsModuleType.MUSIC)
                return DPGameSettingsController.GetModuleStatus(DPGameSettingsModuleType.MUSIC);
            else if (type == DPGameSettingsModuleType.SFX)
                return DPGameSettingsController.GetModuleStatus(DPGameSettingsModuleType.SFX);
            else
            {
                if (Debug.isDebugBuild)
                    Debug.LogError(this + " - Type is not used as boolean: " + type.ToString());
                return false;
            }
        }

        private static CPSettingsManager GetInstance()
        {
            if (instance == null)
            {
                // The instance is always created here on a new GameObject named after the class,
                // and DontDestroyOnLoad keeps it across scene loads.
                instance = new GameObject(typeof(CPSettingsManager).Name).AddComponent<CPSettingsManager>();
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }

        void OnSettingModuleHasChanged(DPGameSettingsModuleType type, bool newState)
        {
            // Only ADS changes log the PromoTap event. Every type, ADS included, ends in
            // ChangeModuleState with the unchanged new value.
            if (type == DPGameSettingsModuleType.ADS)
            {
                string eventName = "SettingsPage_PromoTap";
                Dictionary<string, string> eventParams = new Dictionary<string, string>();

                // The logged status is the state chosen, applied below. For example, switching ads
                // on logs "1".
                eventParams.Add("OnOffStatus", Convert.ToInt32(newState).ToString());
                DPAnalytics.LogEventFlurry(eventName, eventParams);

                DPGameSettingsController.ChangeModuleState(type, newState);
            }
            else
                DPGameSettingsController.ChangeModuleState(type, newState);
        }
        void OnResetProgressConfirmed()
        {
            DPAnalytics.LogEventFlurry("SettingsPage_ResetData");
            // The analytics event is logged before the reset runs.
            DPGameSettingsController.ResetGameProgress();
        }
    }
}
