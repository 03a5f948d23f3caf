/*
 * One toggle row in the settings window. Initialize stores the saved state, records the knob's
 * resting offset, loads the On/Off/Yes/No texts and draws the row, so it has to run before any
 * press. A press flips the state, reports the new value through OnSettingStateChanged and redraws.
 * RESETGAME and RESETIAP rows ignore presses here and keep their knob where it is.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DRATEREX.Base.Language;
using DRATEREX.Base.GameSettings;
using DRATEREX.Base.GameSettings.Core;

namespace DRATEREX.CrossPromotion.Settings.UI
{
    /// <summary>
    /// This class manages the communication between user and settings from UI input.
    /// </summary>
    public class CPSettingsUIModule : MonoBehaviour
    {
        public UnityAction<DPGameSettingsModuleType, bool> OnSettingStateChanged;

        public DPGameSettingsModuleType ModuleType { get { return moduleType; } }

        [SerializeField]
        private DPGameSettingsModuleType moduleType;

        [SerializeField]
        private RectTransform moduleButton;
        [SerializeField]
        private Image onModuleImage;
        [SerializeField]
        private Image offModuleImage;
        [SerializeField]
        private Sprite onModuleSpriteActive;
        [SerializeField]
        private Sprite onModuleSpriteInactive;
        [SerializeField]
        private Sprite offModuleSpriteActive;
        [SerializeField]
        private Sprite offModuleSpriteInactive;
        [SerializeField]
        private Text moduleButtonText;
        [SerializeField]
        private Text moduleTitleText;

        private float moduleButtonDefaultXPos;
        private bool currentButtonState;

        string localizedOnText;
        string localizedOffText;
        string localizedYesText;
        string localizedNoText;

        /// <summary>
        /// Initialize settings
        /// </summary>
        public void Initialize(bool buttonState)
        {
            this.currentButtonState = buttonState;
            // The absolute value makes the knob's starting side irrelevant: an x of -60 or 60 both
            // give 60. Later redraws then place the knob at -60 for off and 60 for on.
            moduleButtonDefaultXPos = Mathf.Abs(moduleButton.anchoredPosition.x);
            GetLocalizationForButtons();
            UpdateBtnBasedOnState();
        }

        void GetLocalizationForButtons()
        {
            // Texts come from the DPCrosspromotion module's localization and are looked up again
            // on each Initialize.
            localizedOnText = DPBaseLanguageManager.Instance.GetModuleLocalizedText("DPCrosspromotion", "On", false);
            localizedOffText = DPBaseLanguageManager.Instance.GetModuleLocalizedText("DPCrosspromotion", "Off", false);
            localizedYesText = DPBaseLanguageManager.Instance.GetModuleLocalizedText("DPCrosspromotion", "Yes", false);
            localizedNoText = DPBaseLanguageManager.Instance.GetModuleLocalizedText("DPCrosspromotion", "No", false);
        }

        /// <summary>
        /// This method gets called from the UI button to update the settings based on User Input. 
        /// </summary>
        public void OnButtonPressed()
        {
            if (moduleType != DPGameSettingsModuleType.RESETGAME && moduleType != DPGameSettingsModuleType.RESETIAP)
            {
                //Prevent module being triggered If user is using multiple finger.
                if (Input.touchCount > 1)
                    return;

                // The flip happens before the event, so listeners receive the new state: pressing
                // an off toggle sends true.
                currentButtonState = !currentButtonState;

                //Setting the new setting value.
                if (OnSettingStateChanged != null)
                    OnSettingStateChanged(moduleType, currentButtonState);

                UpdateBtnBasedOnState();
            }
        }

        void UpdateBtnBasedOnState()
        {
            #region UI
            // The custom row's title is read from DPGameSettings on every redraw.
            if (moduleType == DPGameSettingsModuleType.CUSTOM)
            {
                moduleTitleText.text = DPGameSettings.Instance.customToggleTitle;
            }

            if (moduleType != DPGameSettingsModuleType.RESETIAP && moduleType != DPGameSettingsModuleType.RESETGAME)
            {
                Vector2 anchoredPosition = moduleButton.anchoredPosition;
                // Off places the knob at the negative offset and on at the positive one.
                anchoredPosition.x = !currentButtonState ? moduleButtonDefaultXPos * -1 : moduleButtonDefaultXPos;
                moduleButton.anchoredPosition = anchoredPosition;
            }

            // ADS and CUSTOM rows read Yes or No, while the others read On or Off.
            if (moduleType != DPGameSettingsModuleType.ADS && moduleType != DPGameSettingsModuleType.CUSTOM)
                moduleButtonText.text = !currentButtonState ? localizedOffText : localizedOnText;
            else
                moduleButtonText.text = !currentButtonState ? localizedNoText : localizedYesText;

            // Each state pairs one active sprite with the other image's inactive sprite, so the
            // two images always show opposite styles.
            if (currentButtonState)
            {
                onModuleImage.sprite = onModuleSpriteActive;
                offModuleImage.sprite = offModuleSpriteInactive;
            }
            else
            {
                onModuleImage.sprite = onModuleSpriteInactive;
                offModuleImage.sprite = offModuleSpriteActive;
            }
            #endregion
        }
    }
}
