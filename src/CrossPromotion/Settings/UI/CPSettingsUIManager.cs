/*
 * Drives the settings window. Initialize claims the static instance, picks landscape or portrait
 * panels, activates the toggle modules named by the backend settingsModules list (or a default
 * list), sizes the scroll content and starts closed. ShowWindow and HideWindow do nothing until an
 * instance exists. Toggles flow through OnModuleStateChanged to OnSettingChanged, and a confirmed
 * reset flows to OnSettingsResetConfirmed. Opening disables multi-touch, and closing restores the
 * value saved at open.
 */
using DRATEREX.Base.GameSettings;
using DRATEREX.Base.GameSettings.Core;
using DRATEREX.Base.Language;
using DRATEREX.CrossPromotion.Data;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

namespace DRATEREX.CrossPromotion.Settings.UI
{
    /// <summary>
    /// This class manages the communication between user and settings from UI input.
    /// </summary>
    public class CPSettingsUIManager : CPModule
    {
        /// <summary>
        /// Needs an initialized instance; before Initialize has run, Instance is null.
        /// </summary>
        public static bool Visible { get { return Instance.IsVisible(); } }
        private static CPSettingsUIManager Instance;

        /// <summary>
        /// These point at either the landscape or the portrait pair, chosen once in
        /// SetObjectBasedOnScreenRotation. Every show and hide call goes through them.
        /// </summary>
        private GameObject settingsPanel;
        private GameObject confirmationPanel;

        [SerializeField]
        private GameObject settingsPanelLandscape;
        [SerializeField]
        private GameObject confirmationPanelLandscape;

        [SerializeField]
        private GameObject settingsPanelPortrait;
        [SerializeField]
        private GameObject confirmationPanelPortrait;

        [SerializeField]
        private ScrollRect settingsScrollRect;
        /// <summary>
        /// Extra height added below the summed module heights when the scroll content is sized.
        /// </summary>
        [SerializeField]
        private float scrollRectBottomPadding;

        private enum CPSettingsUIWindowState
        {
            Open,
            Close,
        }

        public UnityAction<DPGameSettingsModuleType, bool> OnSettingChanged;
        public UnityAction OnSettingsResetConfirmed;

        private List<CPSettingsUIModule> modulesList = new List<CPSettingsUIModule>();
        private bool modulesInitialized = false;

        private CPSettingsUIWindowState cpSettingsUIWindowState;
        /// <summary>
        /// Multi-touch value captured at Initialize and at each open, then written back on close.
        /// </summary>
        bool previousMultiTouchValue = false;


        /// <summary>
        /// Default panel names. They are lowercase so they match ModuleType.ToString().ToLower():
        /// for example, SFX becomes "sfx". CheckForUIPanelModulesToEnable appends editor entries to
        /// this list without duplicates.
        /// </summary>
        private List<string> uiModulePanelList = new List<string> { CPSettingsUIPanelsName.SFXUIPanel, CPSettingsUIPanelsName.MusicUIPanel,
        CPSettingsUIPanelsName.ShowCrossPromotionUIPanel};

        private void Update()
        {
            //Close the window if user hit the back button while settings is visible.
            if (IsVisible())
            {
                if (Input.GetKeyDown(KeyCode.Escape))
                    OnBackButtonPressed();
            }
        }

        #region Public Methods
        /// <summary>
        /// Show settings window.
        /// </summary>
        public static void ShowWindow(UnityAction<DPGameSettingsModuleType, bool> listener, UnityAction resetListener)
        {
            // Calls made before any instance has initialized are dropped without effect.
            if (Instance != null)
            {
                // A listener is held once however often the window opens; OnBackButtonPressed
                // nulls them.
                Instance.OnSettingChanged -= listener;
                Instance.OnSettingChanged += listener;
                Instance.OnSettingsResetConfirmed -= resetListener;
                Instance.OnSettingsResetConfirmed += resetListener;
                Instance.ChangeModuleState(CPSettingsUIWindowState.Open);
            }
        }
        /// <summary>
        /// Hide settings
        /// </summary>
        public static void HideWindow()
        {
            if (Instance != null)
                Instance.ChangeModuleState(CPSettingsUIWindowState.Close);
        }
        /// <summary>
        /// Initialization
        /// </summary>
        public override void Initialize()
        {
            InitializeModuleOrientation();
            RegisterCameraToCanvas();

            // The first module to initialize becomes Instance; any later one has its GameObject
            // destroyed.
            if (Instance == null)
                Instance = this;
            else
                Destroy(gameObject);

            // The panels must be chosen before the ChangeModuleState call at the end, which
            // activates or deactivates settingsPanel.
            SetObjectBasedOnScreenRotation();
            // This overload returns only components on active GameObjects, so a module row that is
            // inactive at this point is never listed.
            modulesList = new List<CPSettingsUIModule>(GetComponentsInChildren<CPSettingsUIModule>());
            CheckForUIPanelModulesToEnable();

            // With backend data, names are lowercased for matching: for example, "Music" becomes
            // "music" and matches MUSIC. "custom" is added only when the editor list holds it.
            // Without backend data, the default names plus the editor additions are used.
            if (CPDataManager.Data != null && CPDataManager.Data.settingsModules != null)
            {
                List<string> listOfModulesFromServer = new List<string>(CPDataManager.Data.settingsModules).ConvertAll(d => d.ToLower());
                if (DPGameSettings.UIModulePanelList.Contains("custom"))
                    listOfModulesFromServer.Add("custom");
                InitializeModules(listOfModulesFromServer, DPGameSettings.Instance.SavedSettings);
            }
            else
                InitializeModules(uiModulePanelList, DPGameSettings.Instance.SavedSettings);

            // Captured before the initial close, so that close writes back the current multi-touch
            // value rather than the field's initial false.
            previousMultiTouchValue = Input.multiTouchEnabled;
            ChangeModuleState(CPSettingsUIWindowState.Close);
        }

        private void CheckForUIPanelModulesToEnable()
        {
            //We put in the usual UIPanelList the settings that we put in Editor for their Initialization.
            foreach (string item in DPGameSettings.UIModulePanelList)
            {
                if (!uiModulePanelList.Contains(item))
                    uiModulePanelList.Add(item);
            }
        }

        private void SetObjectBasedOnScreenRotation()
        {
            // When orientation isn't forced, the autorotate flags count as well. For example, a
            // portrait screen allowed to autorotate to either landscape side still gets the
            // landscape panels.
            if (!CPModuleSettings.IsForceOrientationIsOn)
            {
                if (Screen.orientation == ScreenOrientation.Landscape || Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeRight || 
                    Screen.autorotateToLandscapeRight|| Screen.autorotateToLandscapeLeft)
                {
                    settingsPanel = settingsPanelLandscape;
                    confirmationPanel = confirmationPanelLandscape;
                }
                else
                {
                    settingsPanel = settingsPanelPortrait;
                    confirmationPanel = confirmationPanelPortrait;
                }
            }
            else
            {
                // In forced mode the actual screen is ignored, and any of the three landscape
                // values picks the landscape panels.
                if (CPModuleSettings.OrientationToForce == ScreenOrientation.Landscape || CPModuleSettings.OrientationToForce == ScreenOrientation.LandscapeLeft || CPModuleSettings.OrientationToForce == ScreenOrientation.LandscapeRight)
                {
                    settingsPanel = settingsPanelLandscape;
                    confirmationPanel = confirmationPanelLandscape;
                }
                else
                {
                    settingsPanel = settingsPanelPortrait;
                    confirmationPanel = confirmationPanelPortrait;
                }
            }
        }


        /// <summary>
        /// Return if settings is visible or not
        /// </summary>
        public bool IsVisible()
        {
            return cpSettingsUIWindowState == CPSettingsUIWindowState.Open;
        }

        void OnModuleStateChanged(DPGameSettingsModuleType type, bool newState)
        {
            if (OnSettingChanged != null)
                OnSettingChanged(type, newState);
        }

        void OnResetConfirmed()
        {
            if (OnSettingsResetConfirmed != null)
                OnSettingsResetConfirmed();
        }

        /// <summary>
        /// Each module whose lowercased type name is in modulesToInit is activated, given its saved
        /// state and subscribed; the others are deactivated. Active heights are summed: three rows
        /// of 120 with a padding of 40 give a content height of 400.
        /// </summary>
        void InitializeModules(List<string> modulesToInit, DPGameSettingsData settingsData)
        {
            float scrollRectHeight = 0f;

            for (int i = 0; i < modulesList.Count; i++)
            {
                if (modulesToInit.Contains(modulesList[i].ModuleType.ToString().ToLower()))
                {
                    modulesList[i].gameObject.SetActive(true);
                    scrollRectHeight += (modulesList[i].GetComponent<RectTransform>()).rect.height;

                    // Types other than MUSIC, SFX, ADS and CUSTOM are activated and subscribed,
                    // but get no Initialize call here.
                    switch (modulesList[i].ModuleType)
                    {
                        case DPGameSettingsModuleType.MUSIC:
                            modulesList[i].Initialize(settingsData.musicEnabled);
                            break;
                        case DPGameSettingsModuleType.SFX:
                            modulesList[i].Initialize(settingsData.sfxEnabled);
                            break;
                        case DPGameSettingsModuleType.ADS:
                            modulesList[i].Initialize(settingsData.adsEnabled);
                            break;
                        case DPGameSettingsModuleType.CUSTOM:
                            modulesList[i].Initialize(settingsData.customEnabled);
                            break;
                    }
                    modulesList[i].OnSettingStateChanged += OnModuleStateChanged;
                }
                else
                    modulesList[i].gameObject.SetActive(false);
            }

            modulesInitialized = true;
            SetScrollRectHeight(scrollRectHeight);
        }

        private void SetScrollRectHeight(float newHeight)
        {
            // Only the vertical size of the content changes, and it keeps its current anchors.
            settingsScrollRect.content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, newHeight + scrollRectBottomPadding);
        }

        /// <summary>
        /// Back acts only while open. Unlike HideWindow, it also clears both listener fields, so
        /// the next ShowWindow has to supply them again.
        /// </summary>
        public void OnBackButtonPressed()
        {
            if (cpSettingsUIWindowState == CPSettingsUIWindowState.Open)
            {
                Input.multiTouchEnabled = true;
                ChangeModuleState(CPSettingsUIWindowState.Close);
                OnSettingChanged = null;
                OnSettingsResetConfirmed = null;
            }
        }

        public void OnResetProgressButtonPressed()
        {
            ChangeConfirmationWindowState(true);
        }

        public void OnConfirmationWindowBackButtonPressed()
        {
            ChangeConfirmationWindowState(false);
        }

        /// <summary>
        /// A true decision forwards the reset before the confirmation panel closes; false only
        /// closes the panel.
        /// </summary>
        public void OnConfirmationWindowButtonPressed(bool decision)
        {
            if (decision)
                OnResetConfirmed();

            ChangeConfirmationWindowState(false);
        }

        void ChangeConfirmationWindowState(bool state)
        {
            confirmationPanel.SetActive(state);
        }

        /// <summary>
        /// Close writes back the saved multi-touch value and hides both the settings and
        /// confirmation panels. Open saves the current multi-touch value, disables it and shows the
        /// settings panel.
        /// </summary>
        void ChangeModuleState(CPSettingsUIWindowState stateToChange)
        {
            cpSettingsUIWindowState = stateToChange;

            switch (cpSettingsUIWindowState)
            {
                case CPSettingsUIWindowState.Close:
                    Input.multiTouchEnabled = previousMultiTouchValue;
                    settingsPanel.SetActive(false);
                    ChangeConfirmationWindowState(false);
                    break;
                case CPSettingsUIWindowState.Open:
                    previousMultiTouchValue = Input.multiTouchEnabled;
                    Input.multiTouchEnabled = false;
                    settingsPanel.SetActive(true);
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Settings take their data in Initialize, so this override does no work.
        /// </summary>
        public override void InitializeBackendDataToUI() { }

        private void OnDestroy()
        {
            // Destroying the manager turns multi-touch on, rather than writing back the saved
            // value.
            Input.multiTouchEnabled = true;

            if (modulesList != null)
                modulesList.Clear();
        }
    }
}
