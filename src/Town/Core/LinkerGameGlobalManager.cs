/*
 * Keeps a single manager object alive across scene loads; it starts the game and reacts to app
 * lifecycle events. Initialize picks quality, platform and season. After a short delay it either
 * loads the start scene or, when the app was opened through a portal, initializes the framework
 * and loads the main scene. On pause it ends the analytics play session and saves the scene. On
 * resume it restarts the session and reloads data if a portal was used or stored data changed
 * elsewhere. isReloadingSaveData tells HandleSwitchingScene to skip the save on the following
 * switch.
 */
using DRATEREX.Base;
using DRATEREX.Deploy.Platforms;
using DRATEREX.Deploy.Runtime;
using DPCommon;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DRATEREX.Town.Core {
    public class LinkerGameGlobalManager : MonoBehaviour {
        #region Variable declarations

        #region public

        /// <summary>
        /// Static defaults read by other classes; Initialize may overwrite TargetPlatform and
        /// CurrentSeason.
        /// </summary>
        public static Games GameName = Games.Mall;
        public static int MainSceneId = 20100;
        public static PlatformType TargetPlatform = PlatformType.IOS;
        public static TownSeason CurrentSeason = TownSeason.Normal;

        #endregion public

        #region private

        private static LinkerGameGlobalManager instance;
        private const string _startSceneName = "DPStarter";

        private TownDPFrameworkInitializer frameworkInitializer;

        private bool isLoadingFramework = false;
        private bool isReloadingSaveData = false;

        /// <summary>
        /// Scene name of the open "PlaySession" timed event. An empty value means none is open, so
        /// the parameterless EndFlurryEvent stops nothing.
        /// </summary>
        private static string _currentFlurryEvent = string.Empty;

        #endregion private

        #endregion Variable declarations

        #region Getters / Setters

        /// <summary>
        /// Created on first access on a new GameObject named "GlobalManager" marked
        /// DontDestroyOnLoad, so the same manager survives every scene load.
        /// </summary>
        public static LinkerGameGlobalManager Instance {
            get {
                if (instance == null) {
                    CreateInstance();
                }

                return instance;
            }
        }

        private static void CreateInstance()
        {
            if (instance != null)
                return;
            GameObject go = new GameObject("GlobalManager");
            instance = go.AddComponent<LinkerGameGlobalManager>();
            DontDestroyOnLoad(go);
        }

        /// <summary>
        /// Added to the singleton's GameObject on first use and cached afterwards.
        /// </summary>
        public TownDPFrameworkInitializer FrameworkInitializer {
            get {
                if (frameworkInitializer == null) {
                    frameworkInitializer = instance.gameObject.AddComponent<TownDPFrameworkInitializer>();
                }

                return frameworkInitializer;
            }
        }

        #endregion Getters / Setters

        #region Init/Destroy-calls

        /// <summary>
        /// Quality is selected first because the draggable item pool is set up only when the device
        /// is not rated Low. Whether a portal was used is read here and decides the path taken
        /// after the delay.
        /// </summary>
        public void Initialize() {
            QualityHelper.SelectQuality();
            if(QualityHelper.DeviceQuality != QualityHelper.QualityType.Low) {
                ItemDraggablePoolManager.Instance.Initialize();
            }

            DetectTargetPlatform();
            GetCurrentSeason();
            StartCoroutine(LoadNextScene(HasUsedPortal()));
        }

        #endregion Init/Destroy-calls

        #region Events

        /// <summary>
        /// Runs after each scene load and clears the color buffer to white, leaving depth
        /// untouched.
        /// </summary>
        private void OnLevelWasLoaded(int level) {
            GL.Clear(false, true, Color.white);
        }

        #endregion Events

        #region Game start up

        private IEnumerator LoadNextScene(bool fromPortal) {
            yield return new WaitForSeconds(0.5f);

            if (fromPortal) {
                InitializeFramework();
            } else {
                UnityEngine.SceneManagement.SceneManager.LoadScene(_startSceneName);
            }
        }

        /// <summary>
        /// isLoadingFramework stays true until OnFrameworkInitialized runs, and OnApplicationPause
        /// ignores pause and resume in that window.
        /// </summary>
        private void InitializeFramework() {
            isLoadingFramework = true;
            FrameworkInitializer.LoadFramework(OnFrameworkInitialized);
        }

        private void OnFrameworkInitialized() {
            isLoadingFramework = false;
            TownGameSettings.Setup();

            TownLoader.LoadSceneWithId(MainSceneId);
        }

        public void OnApplicationPause(bool paused) {
            if (isLoadingFramework) {
                return;
            }

            // Pausing ends the session and saves at once; resuming defers its checks to a
            // coroutine.
            if (paused) {
                EndFlurryEvent();
                TrySaveGameState();
            } else {
                StartCoroutine(DelayCheckGameResume());
            }
        }

        /// <summary>
        /// Input is blocked for 0.1 seconds on resume. A used portal takes precedence, so the
        /// external-change check only runs without one.
        /// </summary>
        private IEnumerator DelayCheckGameResume() {
            ToggleInput(false);
            yield return new WaitForSeconds(0.1f);
            ToggleInput(true);

            StartFlurryEvent(LocationTypeHelper.GetCurrentSceneName());

            bool hasPortal = HasUsedPortal();

            if (hasPortal) {
                HandleUsedPortal();
            } else if (SaveDataManager.IsDataModifiedOutside()) {
                HandleModifiedGameData();
            }
        }

        /// <summary>
        /// Does nothing while TownLoader is loading, leaving input as the loader set it.
        /// </summary>
        private void ToggleInput(bool enable) {
            if (!TownLoader.IsLoading()) {
                if (enable) {
                    DPInput.Instance.EnableInput();
                } else {
                    DPInput.Instance.DisableInput();
                }
            }
        }

        public void OnApplicationQuit() {
            EndFlurryEvent();
            TrySaveGameState();
        }

        /// <summary>
        /// A reload started by HandleModifiedGameData or HandleUsedPortal sets the flag so this
        /// switch neither ends the session nor saves. Saving the outdated scene here would
        /// overwrite the data just loaded. The flag is reset, so only one switch is skipped.
        /// </summary>
        public void HandleSwitchingScene(string oldScene, string newScene) {
            if (!isReloadingSaveData) {
                EndFlurryEvent(oldScene);
                StartFlurryEvent(newScene);

                // No scene manager may exist; in that case the switch only updates analytics.
                LocalSceneManager manager = LocalSceneManager.Instance;
                if (manager != null) {
                    manager.SaveSceneData();
                    manager.CleanDynamicItems();
                }
            } else {
                isReloadingSaveData = false;
            }
        }

        private void TrySaveGameState() {
            LocalSceneManager manager = LocalSceneManager.Instance;
            // Nothing is saved while a scene loads, without a scene manager, or in sandbox mode.
            if (!TownLoader.IsLoading() && manager != null && !manager.SandBoxMode) {
                manager.SaveSceneData();
            }
        }

        private void HandleModifiedGameData() {
            SaveDataManager.LoadData(true);
            SaveDataManager.SaveDataModifier();
            // Only scenes other than the start and shared street scenes are rebuilt. In those two,
            // data is reloaded without a scene reload, and the flag stays unset.
            if (TownLoader.CurrentSceneName != LocationTypeHelper.StartSceneName && TownLoader.CurrentSceneName != LocationTypeHelper.SharedStreetSceneName) {
                Debug.Log("Data modified from other game, reloading scene.");
                isReloadingSaveData = true;
                TownLoader.ReloadCurrentScene();
            }
        }

        private void HandleUsedPortal() {
            Debug.Log("Used portal, redirecting to main scene.");

            TownGameSettings.Setup();
            IAPManager.Instance.ToggleStoreButton(false);

            // Data is reloaded before the main scene loads, so the scene is built from the current
            // stored state; the switch must not save the old scene over it.
            SaveDataManager.LoadData(true);
            isReloadingSaveData = true;

            TownLoader.LoadSceneWithId(MainSceneId);
        }

        private bool HasUsedPortal() {
            return DPApplicationLinkerManager.HasPortal();
        }

        #endregion Game start up

        #region Flurry

        /// <summary>
        /// Overwrites the recorded scene without stopping an event that is already open.
        /// </summary>
        private static void StartFlurryEvent(string sceneName) {
            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict.Add("Scene", sceneName);
            DPAnalytics.StartTimedEventFlurry("PlaySession", dict);
            _currentFlurryEvent = sceneName;
            Debug.Log("Start Flurry event 'PlaySession' : " + sceneName);
        }

        private static void EndFlurryEvent() {
            if (!String.IsNullOrEmpty(_currentFlurryEvent)) {
                EndFlurryEvent(_currentFlurryEvent);
            }
        }

        /// <summary>
        /// Stops the event for the given scene and clears the record, whichever scene was recorded.
        /// </summary>
        private static void EndFlurryEvent(string sceneName) {
            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict.Add("Scene", sceneName);
            DPAnalytics.StopTimedEventFlurry("PlaySession", dict);
            _currentFlurryEvent = string.Empty;
            Debug.Log("End Flurry event 'PlaySession' : " + sceneName);
        }

        #endregion Flurry

        #region Remote Config

        private void GetCurrentSeason() {
            Debug.Log("Try to get current season");
            TownSeason season = TownSeason.Normal;
            // The remote setting wins; otherwise the season stored in the save database is used.
            if (RemoteSettingsHelper.TryGetTownSeason(out season)) {
                CurrentSeason = season;
            } else {
                CurrentSeason = SaveDataManager.LoadData().CurrentSeason;
            }
            Debug.Log(CurrentSeason);
        }

        private void DetectTargetPlatform() {
            IPlatform detectedPlatform = BuildChecker.GetPlatform();

            // Exact type comparison: a subclass of a listed platform matches none, and
            // TargetPlatform then keeps its earlier value.
            if (detectedPlatform.GetType() == typeof(IOS)) {
                TargetPlatform = PlatformType.IOS;

            } else if (detectedPlatform.GetType() == typeof(Google)) {
                TargetPlatform = PlatformType.GOOGLE;

            } else if (detectedPlatform.GetType() == typeof(Amazon)) {
                TargetPlatform = PlatformType.AMAZON;

            }

        }

        private void OnUpdateMessageClosed(bool accepted) {
            // The store opens only when the user accepted and a remote link exists for this game
            // and platform.
            if (accepted) {
                string link = string.Empty;
                bool didFindLink = RemoteSettingsHelper.TryGetAppStoreLink(GameName, TargetPlatform, out link);

                Debug.Log("Trying to get remote store link for game "+GameName+", received : "+link);

                if (didFindLink) {
                    DPApplicationLinkerManager.TryOpenAppstore(link);
                }
            }
        }

        #endregion Remote Config
    }
}
