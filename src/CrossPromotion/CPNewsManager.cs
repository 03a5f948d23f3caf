/*
 * News module built on CPModule. Initialize sets up orientation and camera, then takes
 * CPNewsDataManager from the chosen canvas, replacing the serialized reference, so it has to run
 * before InitializeBackendDataToUI. CheckIfModuleCanBeShow sets canBeShow when the backend list
 * holds the news name and cross promotion is allowed; it never sets it back to false. The state
 * becomes Open only through OpenCPNewsWebView, not through OnOpenModule, and escape closes the
 * module only in that Open state.
 */
using UnityEngine;
using DRATEREX.CrossPromotion.Data;
using DRATEREX.Base;

namespace DRATEREX.CrossPromotion
{
    public class CPNewsManager : CPModule
    {
        [SerializeField]
        private CPNewsUniWebView cpUniWebNewsView;
        [SerializeField]
        private CPNewsDataManager cpNewsDataManager;

        private CPNewsState cpNewsState = CPNewsState.Closed;
        


        public override void Initialize()
        {
            InitializeModuleOrientation();
            RegisterCameraToCanvas();

            // Reads canvas after the orientation step, so the data manager found is the one on the
            // layout chosen for this screen.
            cpNewsDataManager = canvas.GetComponent<CPNewsDataManager>();
        }

        private void SetPageState(CPNewsState state)
        {
            cpNewsState = state;
        }

        public void OpenCPNewsWebView()
        {
            // Only Closed moves to Open. Open and OpeningOrClosing are left unchanged.
            if (cpNewsState == CPNewsState.Closed)
            {
                SetPageState(CPNewsState.Open);
            }
        }

        public void OnClosePopUpMessage()
        {
            DPAnalytics.LogEventFlurry("NewsPopup_Closed");
        }

        public override void InitializeBackendDataToUI()
        {
            cpUniWebNewsView.Initialize();
            cpNewsDataManager.FillUIWithBackendData();
        }

        public override void CheckIfModuleCanBeShow()
        {
            if (CPDataManager.Data != null)
            {
                foreach (string module in CPDataManager.Data.crosspromotionModules)
                {
                    if (module == CPModulesBackEndNames.NewsModule && CPSettingsManager.ShouldShowCrossPromotion())
                        canBeShow = true;
                }
            }
        }


        public override void OnOpenModule()
        {
            // Opening is refused while DPBase.IsOnScreen is true. Here the loader's on-screen flag
            // is raised before the base open and the web view call.
            if (!DPBase.IsOnScreen)
            {
                CPLoader.SetIsModuleOnScreen = true;
                base.OnOpenModule();
                cpUniWebNewsView.OnButtonClicked();
                DPAnalytics.LogEventFlurry("NewsPage_Enter");
            }
        }

        public override void OnCloseModule()
        {
            // The local state is reset before the base close, so a later escape press no longer
            // triggers a close.
            cpNewsState = CPNewsState.Closed;
            base.OnCloseModule();
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // Escape is polled each frame but acts only in the Open state.
                if (cpNewsState == CPNewsState.Open)
                    OnCloseModule();
            }
        }

        private enum CPNewsState
        {
            Open,
            Closed,
            OpeningOrClosing
        }
    }
}
