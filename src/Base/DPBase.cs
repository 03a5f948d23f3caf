using System.Collections;
using System.Collections.Generic;
using CrossPromotionBackend;
using DPCommon;
using DRATEREX.Base.EventAggregator;
using DRATEREX.Base.Language;
using UnityEngine;

namespace DRATEREX.Base
{
    /// <summary>
    /// The framework's root. It lives on its own object across scene loads, starts language,
    /// settings, analytics and its modules once, hands the cross-promotion backend's answer on to
    /// them, and tells whether one of its overlays is on screen.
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
        /// Starts the framework on the first call. Every call loads the modules again that are gone,
        /// such as a module's scene unloaded with the scene it came with.
        /// </summary>
        public void Initialize()
        {
            List<DPBaseTask> tasksBefore = DPBaseTask.RunningTasks;
            foreach (IDPBaseModuleProxy module in modules) {
                module.LoadAndInitializeModule();
            }

            if (!IsInitialized) {
                DPLogger.Log(typeof(DPBase).Name, " Language: " + DPBaseLanguageManager.Instance.Language);
                DPAnalytics.Initialize();

                List<DPBaseTask> loadingTasks = DPBaseTask.RunningTasks.FindAll(task => !tasksBefore.Contains(task));
                StartCoroutine(PublishCrossPromotionData(loadingTasks));
                IsInitialized = true;
            }
        }

        /// <summary>
        /// Asks the backend once the modules' loading tasks are done (their scenes load at the end
        /// of a frame, and their listeners subscribe as they load), and publishes its answer.
        /// </summary>
        private IEnumerator PublishCrossPromotionData(List<DPBaseTask> loadingTasks)
        {
            while (loadingTasks.Exists(task => task.Running)) {
                yield return null;
            }

            CrossPromotionServer.Request(payload => {
                if (payload == null) {
                    DPLogger.Log(typeof(DPBase).Name, " No answer from the cross-promotion backend");
                    return;
                }
                DPBaseEventAggregator.GetEvent<OnCPReceiveDataEvent>().Publish(payload);
            });
        }
    }
}
