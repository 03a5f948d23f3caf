using System;
using System.Collections.Generic;
using DPCommon;
using DRATEREX.Base.Language;
using UnityEngine;

namespace DRATEREX.Base
{
    /// <summary>
    /// The framework's root. It lives on its own object across scene loads, starts language,
    /// settings, analytics and its modules once, and tells whether one of its overlays is on screen.
    /// </summary>
    public class DPBase : MonoBehaviour
    {
        private static DPBase instance;

        private readonly List<IDPBaseModuleProxy> modules = new List<IDPBaseModuleProxy>();

        public DPRuntimeCoreData RuntimeCoreData { get; private set; } = new DPRuntimeCoreData();
        public bool IsInitialized { get; private set; }

        public static DPBase Instance {
            get {
                if (instance == null) {
                    GameObject go = new GameObject("DPBase");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<DPBase>();
                }
                return instance;
            }
        }

        /// <summary>
        /// True while the parents' gate, a popup or a module's overlay covers the game.
        /// </summary>
        public static bool IsOnScreen {
            get {
                bool moduleOnScreen = instance != null && instance.modules.Exists(module => module.IsModuleOnScreen());
                return moduleOnScreen || DPParentsLock.DPParentsLockManager.IsActiveAndVisible || DPPopup.IsShowing;
            }
        }

        public void RegisterModule(IDPBaseModuleProxy module)
        {
            if (!modules.Contains(module)) {
                modules.Add(module);
            }
        }

        /// <summary>
        /// Starts the framework on the first call; later calls only call back.
        /// </summary>
        public void Initialize(Action onInitialized)
        {
            if (!IsInitialized) {
                DPLogger.Log(typeof(DPBase).Name, " Language: " + DPBaseLanguageManager.Instance.Language);
                DPAnalytics.Initialize();
                foreach (IDPBaseModuleProxy module in modules) {
                    module.LoadAndInitializeModule();
                }
                IsInitialized = true;
            }

            if (onInitialized != null) {
                onInitialized();
            }
        }
    }
}
