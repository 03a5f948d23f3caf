/*
 * One UI object is built from its prefab on first access, or as a bare GameObject if the prefab is
 * missing, and is kept across scene loads. Show and Hide toggle the home button and initialize it
 * on first use. Confirming the button resets it and loads the scene whose id is the numeric value
 * of LinkerGameGlobalManager.GameName.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// The buttons over every scene, from the prefab in Resources/MainUI, kept across scene loads.
    /// Its home button takes the player back to the game's start scene.
    /// </summary>
    public class MainUI : MonoBehaviour
    {
        private const string PrefabPath = "MainUI";

        private static MainUI instance;

        [SerializeField]
        private MainUIButton homeButton;

        /// <summary>
        /// Keeps GoHome from being subscribed again on each Show or Hide.
        /// </summary>
        private bool initialized;

        public static MainUI Instance {
            get {
                if (instance == null) {
                    GameObject prefab = ResourceManager.GetGameObject(PrefabPath);
                    GameObject ui = prefab != null ? Instantiate(prefab) : new GameObject("MainUI");
                    DontDestroyOnLoad(ui);
                    instance = ui.GetComponent<MainUI>() ?? ui.AddComponent<MainUI>();
                }
                return instance;
            }
        }

        public void Show()
        {
            Initialize();
            if (homeButton != null) {
                homeButton.Toggle(true);
            }
        }

        public void Hide()
        {
            Initialize();
            if (homeButton != null) {
                homeButton.Toggle(false);
            }
        }

        private void Initialize()
        {
            // With no home button the flag stays false, and later calls check again.
            if (initialized || homeButton == null) {
                return;
            }
            initialized = true;
            homeButton.Initialize();
            homeButton.OnButtonConfirmed += GoHome;
        }

        private void GoHome()
        {
            homeButton.Reset();
            TownLoader.LoadSceneWithId((int)LinkerGameGlobalManager.GameName);
        }
    }
}
