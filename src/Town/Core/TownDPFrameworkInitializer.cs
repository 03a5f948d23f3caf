using System;
using System.Collections.Generic;
using DRATEREX.Base;
using DRATEREX.Base.EventAggregator;
using DRATEREX.CrossPromotion;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Starts the framework (DPBase with its language, settings and analytics, once, and the
    /// cross-promotion module whenever its scene is not loaded) and calls back every caller when
    /// it is ready: when the cross-promotion module has initialized, or at once when nothing loads.
    /// </summary>
    public class TownDPFrameworkInitializer : MonoBehaviour
    {
        private const string CrossPromotionModuleKey = "DPCrosspromotion";
        private const string CrossPromotionScene = "CPMain";

        private readonly List<Action> waitingCallbacks = new List<Action>();
        private CPLoader crossPromotionLoader;
        private bool isLoading;

        public void LoadFramework(Action onLoaded)
        {
            if (onLoaded != null) {
                waitingCallbacks.Add(onLoaded);
            }
            if (isLoading) {
                return;
            }
            isLoading = true;

            // The cross-promotion scene goes with the scene it was loaded over; it is loaded again.
            bool loadsCrossPromotion = Application.CanStreamedLevelBeLoaded(CrossPromotionScene) && !SceneManager.GetSceneByName(CrossPromotionScene).isLoaded;
            if (loadsCrossPromotion) {
                DPBaseEventAggregator.GetEvent<OnModuleInitializedEvent>().Subscribe(OnModuleInitialized);
                if (crossPromotionLoader == null) {
                    crossPromotionLoader = new CPLoader();
                    DPBase.Instance.RegisterModule(crossPromotionLoader);
                }
            }
            DPBase.Instance.Initialize();
            if (!loadsCrossPromotion) {
                OnFrameworkReady();
            }
        }

        private void OnModuleInitialized(string moduleKey)
        {
            if (moduleKey == CrossPromotionModuleKey) {
                DPBaseEventAggregator.GetEvent<OnModuleInitializedEvent>().Unsubscribe(OnModuleInitialized);
                OnFrameworkReady();
            }
        }

        private void OnFrameworkReady()
        {
            isLoading = false;
            List<Action> callbacks = new List<Action>(waitingCallbacks);
            waitingCallbacks.Clear();
            foreach (Action callback in callbacks) {
                callback();
            }
        }

        private void OnDestroy()
        {
            DPBaseEventAggregator.GetEvent<OnModuleInitializedEvent>().Unsubscribe(OnModuleInitialized);
        }
    }
}
