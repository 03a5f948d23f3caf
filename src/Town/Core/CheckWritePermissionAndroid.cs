/*
 * At startup, checks the external storage permission. If it is missing, shows a localized
 * explanation dialog; closing the dialog requests the permission, records that it was asked, and
 * destroys this object. On the first launch the dialog always shows; after that it shows only when
 * the system says a rationale should be shown. Awake loads the start scene right away whether or
 * not the dialog appears, so the dialog object is kept across that load for its callback to run.
 */
using UnityEngine;
using DPCommon;
using DRATEREX.Base.Language;
using UnityEngine.SceneManagement;
using TypeReferences;
using System;

namespace DRATEREX.Town.Core
{
    public class CheckWritePermissionAndroid : MonoBehaviour
    {
        /// <summary>
        /// Scene loaded at the end of Awake in every case.
        /// </summary>
        const string _startSceneName = "TownGlobalStart";
        /// <summary>
        /// A non-zero value in PlayerPrefs under this key means the permission request has been
        /// made at least once.
        /// </summary>
        const string askPermissionOnceKey = "AkdPermissionOnce";
        /// <summary>
        /// Placeholder in the localized content that is replaced with the localized title text.
        /// </summary>
        const string appNameSymble = "[App Name]";
        [SerializeField] private AndroidPermissionLocalizedText androidPermissionLocalizedText;
        [SerializeField] private DPBaseLanguage debugLanguage;

        void Awake()
        {
            bool granted = DPApplicationLinkerManager.GetExternalStoragePermission();

            if (!granted)
            {
                // Defaults to true so the explanation appears on the first launch, before the
                // system has ever been asked.
                bool showPermissionRationale = true;

                if (AskPermissionOnce())
                {
                    // Only show permission rationale when system permission popup is available.
                    // Otherwise, system will return a false value "ShouldShowExternalStoragePermissionRationale" in
                    // which will make this code shows permission rationale everytime.
                    showPermissionRationale = DPApplicationLinkerManager.ShouldShowExternalStoragePermissionRationale();
                }

                if (showPermissionRationale)
                {
                    // OnExplainationMessageClosed will be called after dialog is closed.
                    ShowPermissionPopup(DPBaseLanguageManager.Instance.Language, OnExplainationMessageClosed);
                }
            }

            // Runs immediately, even while the dialog is open; the dialog's object survives the
            // load through DontDestroyOnLoad in ShowPermissionPopup.
            ContinueToGame();
        }

        /// <summary>
        /// Builds the same title, body and confirm strings as ShowPermissionPopup, but logs them
        /// instead of opening a dialog.
        /// </summary>
        void DebugCheckPermissionContent(DPBaseLanguage language)
        {
            AndroidPermissionText androidPermissionText = androidPermissionLocalizedText.GetPermissionText(language);

            string title = androidPermissionText.Title;
            string content = androidPermissionText.Content + "\n" + androidPermissionText.Instruction;
            // Replaces each placeholder with the title text for the same language.
            while (content.Contains(appNameSymble))
            {
                content = content.Replace(appNameSymble, TownTitleTextHelper.GetTitleText(language));
            }
            string confirmMessage = androidPermissionText.Confirm;

            Debug.Log(title + "\n" + content + "\n" + confirmMessage);
        }

        void ShowPermissionPopup(DPBaseLanguage language, System.Action callback)
        {
            AndroidPermissionText androidPermissionText = androidPermissionLocalizedText.GetPermissionText(language);

            string title = androidPermissionText.Title;
            string content = androidPermissionText.Content + "\n" + androidPermissionText.Instruction;
            // Swaps every placeholder for the localized title, so the body names the app in the
            // chosen language.
            while(content.Contains(appNameSymble))
            {
                content = content.Replace(appNameSymble, TownTitleTextHelper.GetTitleText(language));
            }
            string confirmMessage = androidPermissionText.Confirm;
            DPPopup.DisplayMessage(title, content, confirmMessage, callback);
            // Keeps this object alive through the scene load started in Awake, so the close
            // callback still has a target; OnExplainationMessageClosed destroys it afterwards.
            DontDestroyOnLoad(gameObject);
        }

        bool AskPermissionOnce()
        {
            // A missing key reads as 0, so this is false until SetAskpermissionOnce has run.
            return PlayerPrefs.GetInt(askPermissionOnceKey, 0) != 0;
        }

        void SetAskpermissionOnce()
        {
            PlayerPrefs.SetInt(askPermissionOnceKey, 1);
            // Saves straight away so the flag persists even if the app closes before PlayerPrefs
            // would otherwise be written.
            PlayerPrefs.Save();
        }

        void OnExplainationMessageClosed()
        {
            // The system request comes only after the explanation is dismissed. The flag is set
            // afterwards, so later launches rely on the system's rationale check.
            DPApplicationLinkerManager.RequestExternalStoragePermission();
            SetAskpermissionOnce();
            Destroy(gameObject);
        }

        void ContinueToGame()
        {
            SceneManager.LoadScene(_startSceneName);
        }
    }
}
