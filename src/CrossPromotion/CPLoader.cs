using System.Collections;
using System.Collections.Generic;
using DRATEREX.Base;
using DRATEREX.Base.Language;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace DRATEREX.CrossPromotion
{
    /// <summary>
    /// Module Loader for our cross promotion
    /// Is loading our cp main scene first, so we can use different modules in different scenes.
    /// Also load our language files and our necessary data
    /// </summary>
    public class CPLoader : IDPBaseModuleProxy
    {
        //is cross promotion scene loading
        private bool isCPSceneLoading;

        //is cross promotion scene loaded
        private bool isCPSceneloaded;

        //we release the cross promotion only if the old one is wholly released 
        private static bool setIsModuleOnScreen;

        /// <summary>
        /// Just for our lowis module to release our cross promotion after our last promo has closed
        /// We need that so we do not place a second prefab or module over our current one, instead we show the other one after the
        /// current one has closed
        /// </summary>
        public static bool SetIsModuleOnScreen
        {
            // This is write-only. CPController sets it false when animating in and true when
            // animating out, and CPManager resets it to false on destroy.
            set { setIsModuleOnScreen = value; }
        }

        /// <summary>
        /// Returns the module key, each module has a key, to know which module is released
        /// Needed for global settings and localized language settings
        /// </summary>
        /// <returns></returns>
        public string GetModuleKey()
        {
            // This must match the key CPManager passes to the language manager and the key of the
            // localized text snippets.
            return "DPCrosspromotion";
        }

        /// <summary>
        /// Check if the module is on screen
        /// We need it for our lowis module 
        /// </summary>
        /// <returns></returns>
        public bool IsModuleOnScreen()
        {
            return setIsModuleOnScreen;
        }

        /// <summary>
        /// Load and initialize our scene
        /// </summary>
        public void LoadAndInitializeModule()
        {
            // Both guards skip a second load request while CPMain is loading or already loaded.
            // isCPSceneLoading only turns true once the coroutine starts.
            if (!isCPSceneLoading)
            {
                if (!SceneManager.GetSceneByName("CPMain").isLoaded)
                {
                    new DPBaseTask(CheckIfModuleSceneIsLoaded(), true);
                }
            }
        }

        /// <summary>
        /// Coroutine to load our scene additive
        /// </summary>
        /// <returns></returns>
        private IEnumerator CheckIfModuleSceneIsLoaded()
        {
            // The scene is loaded additively, so the game scene stays loaded underneath the
            // overlay.
            AsyncOperation async = SceneManager.LoadSceneAsync("CPMain", LoadSceneMode.Additive);
            isCPSceneLoading = true;

            while (!async.isDone)
            {
                yield return null;
            }

            // This is cleared only after the load finishes, so requests during the load are
            // ignored.
            isCPSceneLoading = false;
        }
    }
}
