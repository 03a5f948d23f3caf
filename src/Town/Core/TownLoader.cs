using System.Collections;
using DRATEREX.Base;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Loads the scene of a location id: it tells the global manager before leaving a scene,
    /// loads the new one and initializes its scene manager. It is loading until then, and for the
    /// start scene, until that scene resumes it.
    /// </summary>
    public static class TownLoader
    {
        private static bool isLoading;
        private static bool waitingForResume;

        public static string CurrentSceneName {
            get { return LocationTypeHelper.GetCurrentSceneName(); }
        }

        public static bool IsLoading()
        {
            return isLoading;
        }

        public static void LoadSceneWithId(int locationId)
        {
            string sceneName = LocationTypeHelper.GetSceneName(locationId);
            if (isLoading || sceneName == null) {
                if (sceneName == null) {
                    Debug.LogError("TownLoader: no scene for location " + locationId);
                }
                return;
            }

            isLoading = true;
            LinkerGameGlobalManager.Instance.HandleSwitchingScene(CurrentSceneName, sceneName);
            new DPBaseTask(LoadScene(sceneName), true);
        }

        public static void LoadSharedStreet()
        {
            LoadSceneWithId((int)Games.Shared);
        }

        public static void ReloadCurrentScene()
        {
            LoadSceneWithId(LocationTypeHelper.GetCurrentLocationId());
        }

        /// <summary>
        /// The start scene calls this once it shows, which ends its load.
        /// </summary>
        public static void Resume()
        {
            if (waitingForResume) {
                waitingForResume = false;
                isLoading = false;
            }
        }

        private static IEnumerator LoadScene(string sceneName)
        {
            AsyncOperation loading = SceneManager.LoadSceneAsync(sceneName);
            while (!loading.isDone) {
                yield return null;
            }

            LocalSceneManager sceneManager = Object.FindObjectOfType<LocalSceneManager>();
            if (sceneManager != null) {
                sceneManager.Initialize();
                isLoading = false;
            } else if (sceneName == LocationTypeHelper.StartSceneName) {
                waitingForResume = true;
            } else {
                isLoading = false;
            }
        }
    }
}
