/*
 * Checks the framework services the town builds on: analytics that stay silent until initialized,
 * the start logo and module texts chosen by device language, game settings that persist and notify
 * listeners, and the Android storage-permission popup. Each test drives real components through
 * EngineHost and the Example.Kit helpers, then asserts on the captured Log, a renderer, the
 * settings or the popup. Several tests change EngineHost.SystemLanguage between steps and expect
 * the next call to follow the new language, so language is read when a component localizes, not
 * when it is created.
 */
using System.Collections.Generic;
using DPCommon;
using DRATEREX.Base;
using DRATEREX.Base.GameSettings;
using DRATEREX.Base.Language;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using SVGImporter;
using UnityEngine;
using UnityEngine.Android;
using Xunit;
using static Example.Kit;

namespace Town.Tests {
    public class FrameworkTests : EngineTest {
        [Fact]
        public void AnalyticsReachFlurryOnlyOnceInitializeHasSucceeded() {
            // Resetting the static flag by reflection puts analytics back to uninitialized, so the
            // result does not depend on which tests ran earlier in the same process.
            SetStatic(typeof(DPAnalytics), "isInitialized", false);
            // With analytics disabled in the runtime core data, the Initialize below must not open
            // a session, and the BeforeInit event must not reach the log.
            DPBase.Instance.RuntimeCoreData.analyticsInformationData.enabled = false;

            DPAnalytics.Initialize();
            DPAnalytics.LogEventFlurry("BeforeInit");
            // Analytics is enabled before DPBase.Instance.Initialize, and the test expects that
            // call to start the session that the later events are logged under.
            DPBase.Instance.RuntimeCoreData.analyticsInformationData.enabled = true;
            DPBase.Instance.Initialize();
            DPAnalytics.LogEventFlurry("AfterInit");
            DPAnalytics.StartTimedEventFlurry("PlaySession", new Dictionary<string, string> { { "Scene", "start" } });

            Assert.DoesNotContain("Flurry: logEvent BeforeInit", Log);
            Assert.Contains("Flurry: startSession ", Log);
            Assert.Contains("Flurry: logEvent AfterInit", Log);
            // A timed event is logged with its parameters as {Key=value}, followed by "(timed)".
            Assert.Contains("Flurry: logEvent PlaySession {Scene=start} (timed)", Log);
        }

        [Fact]
        public void StartLogoFollowsTheDeviceLanguageAndFallsBackToEnglish() {
            // Two separate assets let Assert.Same tell which one the localizator picked.
            SVGAsset english = ScriptableObject.CreateInstance<SVGAsset>(), german = ScriptableObject.CreateInstance<SVGAsset>();
            SVGRenderer logoRenderer = new GameObject("logo").AddComponent<SVGRenderer>();
            StartSceneLogoLocalizator localizator = logoRenderer.gameObject.AddComponent<StartSceneLogoLocalizator>();
            // The lookup has only English and German entries, so any other language has to fall
            // back.
            Set(localizator, ("logoRenderer", logoRenderer),
                ("logoDataLookUp", new List<StartSceneLogoLocalizator.StartSceneLogoData> { Logo(DPBaseLanguage.English, english), Logo(DPBaseLanguage.German, german) }));

            EngineHost.SystemLanguage = SystemLanguage.German;
            localizator.Localize();
            Assert.Same(german, logoRenderer.vectorGraphics);

            // Japanese has no entry in the lookup, so the English asset is expected.
            EngineHost.SystemLanguage = SystemLanguage.Japanese;
            localizator.Localize();
            Assert.Same(english, logoRenderer.vectorGraphics);

            // An Unknown system language maps to English in the language manager.
            EngineHost.SystemLanguage = SystemLanguage.Unknown;
            Assert.Equal(DPBaseLanguage.English, DPBaseLanguageManager.Instance.Language);
            EngineHost.SystemLanguage = SystemLanguage.German;
            // Module texts follow the current system language, and a key with no entry comes back
            // as the key itself.
            Assert.Equal("Aus", DPBaseLanguageManager.Instance.GetModuleLocalizedText("DPCrosspromotion", "Off", false));
            Assert.Equal("NoSuchKey", DPBaseLanguageManager.Instance.GetModuleLocalizedText("DPCrosspromotion", "NoSuchKey", false));
        }

        /// <summary>
        /// Builds one lookup entry that pairs a language with its logo asset.
        /// </summary>
        private static StartSceneLogoLocalizator.StartSceneLogoData Logo(DPBaseLanguage language, SVGAsset svg) =>
            Set(new StartSceneLogoLocalizator.StartSceneLogoData(), ("logoLanguage", language), ("logoSVG", svg));

        [Fact]
        public void SettingChangeIsKeptAndReportedToItsListeners() {
            List<DPGameSettingsModuleType> heard = new List<DPGameSettingsModuleType>();
            System.Action<DPGameSettingsModuleType> listener = heard.Add;
            DPGameSettingsController.OnSettingsDataChangedWithType += listener;
            // The finally removes the handler even when an assertion fails, so the static event
            // does not keep feeding this list in later tests.
            try {
                // Music starts on, so switching it off is a real change that listeners must hear.
                Assert.True(DPGameSettingsController.GetModuleStatus(DPGameSettingsModuleType.MUSIC));
                DPGameSettingsController.ChangeModuleState(DPGameSettingsModuleType.MUSIC, false);
                DPGameSettingsController.ChangeModuleState(DPGameSettingsModuleType.ADS, false);
            } finally {
                DPGameSettingsController.OnSettingsDataChangedWithType -= listener;
            }

            // The assertions after StartSession expect the changed states to last past it.
            StartSession();

            // One notification is expected per change, in the order the changes were made.
            Assert.Equal(new[] { DPGameSettingsModuleType.MUSIC, DPGameSettingsModuleType.ADS }, heard);
            Assert.False(DPGameSettingsController.GetModuleStatus(DPGameSettingsModuleType.MUSIC));
            // SFX was not touched and stays on.
            Assert.True(DPGameSettingsController.GetModuleStatus(DPGameSettingsModuleType.SFX));
            // With ADS switched off, cross promotion is no longer offered.
            Assert.False(DPGameSettingsController.ShouldShowCrossPromotion());
        }

        [Fact]
        public void PermissionPopupNamesTheAppInTheDeviceLanguageThenAsksTheSystem() {
            // German is set first, so the popup text is built from the German entry.
            EngineHost.SystemLanguage = SystemLanguage.German;
            AndroidPermissionLocalizedText texts = ScriptableObject.CreateInstance<AndroidPermissionLocalizedText>();
            // Only the German entry has a Title and a Confirm label, and the expected popup text
            // takes all four parts from it.
            Set(texts, ("texts", new[] {
                new AndroidPermissionText { Language = DPBaseLanguage.English, Content = "[App Name] saves your town.", Instruction = "Allow [App Name] to write." },
                new AndroidPermissionText { Language = DPBaseLanguage.German, Title = "Speicher", Content = "[App Name] speichert.", Instruction = "[App Name] erlauben.", Confirm = "OK" }
            }));
            GameObject first = new GameObject("check");
            // The object is inactive while the component is added, because Unity runs Awake and
            // OnEnable only on an active object, so the texts are in place before the component
            // starts.
            first.SetActive(false);
            Set(first.AddComponent<CheckWritePermissionAndroid>(), ("androidPermissionLocalizedText", texts));
            first.SetActive(true);
            // One frame lets the checker start and open its popup.
            EngineHost.Frame();

            Assert.Equal("TownGlobalStart", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            // The popup joins title, content, instruction and the bracketed confirm label with
            // newlines, with [App Name] replaced by the app's name in German.
            Assert.Equal("Speicher\nStadt: Geschäfte speichert.\nStadt: Geschäfte erlauben.\n[OK]", DPPopup.CurrentText);
            Assert.True(DPBase.IsOnScreen);
            // The system is not asked while the popup is still open.
            Assert.False(Permission.HasUserAuthorizedPermission(Permission.ExternalStorageWrite));

            DPPopup.Close();
            EngineHost.Frame();

            Assert.False(DPPopup.IsShowing);
            Assert.True(Permission.HasUserAuthorizedPermission(Permission.ExternalStorageWrite));
            // The PlayerPrefs flag records that the request has already been made once.
            Assert.Equal(1, PlayerPrefs.GetInt("AkdPermissionOnce"));
            // Unity's overloaded == treats a destroyed object as null, so this checks that the
            // checker destroyed its own GameObject.
            Assert.True(first == null);
        }
    }
}
