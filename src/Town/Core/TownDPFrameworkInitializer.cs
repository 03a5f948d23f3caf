using System;
using System.Collections.Generic;
using DRATEREX.Base;
using DRATEREX.Base.EventAggregator;
using DRATEREX.CrossPromotion;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Starts the framework once (DPBase with its language, settings and analytics, and the
    /// cross-promotion module) and calls back every caller when it is ready: when the
    /// cross-promotion module has initialized, or at once when the build has no such module.
    /// </summary>
    public class TownDPFrameworkInitializer : MonoBehaviour
    {
        private const string CrossPromotionModuleKey = "DPCrosspromotion";
        private const string CrossPromotionScene = "CPMain";

        private readonly List<Action> waitingCallbacks = new List<Action>();
        private bool isLoading;
        private bool isLoaded;

        public void LoadFramework(Action onLoaded)
        {
            if (isLoaded) {
                if (onLoaded != null) {
                    onLoaded();
                }
                return;
            }

            if (onLoaded != null) {
                waitingCallbacks.Add(onLoaded);
            }
            if (isLoading) {
                return;
            }
            isLoading = true;

            bool hasCrossPromotion = Application.CanStreamedLevelBeLoaded(CrossPromotionScene);
            if (hasCrossPromotion) {
                DPBaseEventAggregator.GetEvent<OnModuleInitializedEvent>().Subscribe(OnModuleInitialized);
                DPBase.Instance.RegisterModule(new CPLoader());
            }
            DPBase.Instance.Initialize(null);
            if (!hasCrossPromotion) {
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
            isLoaded = true;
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
