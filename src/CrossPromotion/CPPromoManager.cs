/*
 * Promotion module with the same lifecycle as the news module. Initialize takes CPPromoDataManager
 * from the chosen canvas, and InitializeBackendDataToUI fills it along with the web view.
 * canBeShow is set when the backend list holds the promotion name and cross promotion is allowed.
 * Open and close are both gated on DPBase.IsOnScreen: open only when it is false, close only when
 * it is true.
 */
using UnityEngine;
using DRATEREX.Base;
using DRATEREX.CrossPromotion.Data;

namespace DRATEREX.CrossPromotion
{
    public class CPPromoManager : CPModule
    {
        [SerializeField]
        private CPPromoUniWebView cpPromoUniWebView;

        private CPPromoDataManager cpPromoDataManager;


        public override void Initialize()
        {
            InitializeModuleOrientation();
            RegisterCameraToCanvas();

            cpPromoDataManager = canvas.GetComponent<CPPromoDataManager>();
        }

        public override void InitializeBackendDataToUI()
        {
            cpPromoUniWebView.Initialize();
            cpPromoDataManager.FillUIWithBackendData();
        }

        public override void CheckIfModuleCanBeShow()
        {
            if (CPDataManager.Data != null)
            {
                foreach (string module in CPDataManager.Data.crosspromotionModules)
                {
                    if (module == CPModulesBackEndNames.PromotionModule && CPSettingsManager.ShouldShowCrossPromotion())
                        canBeShow = true;
                }
            }
        }

        public override void OnOpenModule()
        {
            if (!DPBase.IsOnScreen)
            {
                base.OnOpenModule();
                // The loader's on-screen flag is raised after the base open, the reverse of the
                // news module's order.
                CPLoader.SetIsModuleOnScreen = true;
                cpPromoUniWebView.OnButtonClicked();
                DPAnalytics.LogEventFlurry("CrossPromo_Enter");
            }
        }
        		
        public override void OnCloseModule()
        {
            if (DPBase.IsOnScreen)
                base.OnCloseModule();
        }
       
        private void Update()
        {
            // There is no local state check here. Every escape press attempts a close, and only
            // the IsOnScreen check in OnCloseModule filters it.
            if (Input.GetKeyDown(KeyCode.Escape))
                OnCloseModule();
            
        }
    }
}
