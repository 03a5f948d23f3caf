using DPParentsLock;
using DRATEREX.Base;

namespace DRATEREX.CrossPromotion
{
    /// <summary>
    /// The about-us module, the grown-ups' corner of the cross promotion. It shows whatever the
    /// backend lists and whatever the promo switch says, in the lowis overlay too.
    /// </summary>
    public class CPAboutUsManager : CPModule
    {
        public override void Initialize()
        {
            InitializeModuleOrientation();
            RegisterCameraToCanvas();
        }

        /// <summary>
        /// The about-us button shows no backend data; the images it names load with the rest.
        /// </summary>
        public override void InitializeBackendDataToUI()
        {
        }

        public override void CheckIfModuleCanBeShow()
        {
            canBeShow = true;
        }

        /// <summary>
        /// The about-us button: past the parents' gate, the grown-ups' settings open.
        /// </summary>
        public override void OnOpenModule()
        {
            if (DPBase.IsOnScreen) return;

            DPAnalytics.LogEventFlurry(DPAnalyticsEvents.CPAboutUsPageTap);
            DPParentsLockManager.Show(passed => {
                if (passed) {
                    DPAnalytics.LogEventFlurry(DPAnalyticsEvents.CPAboutUsPageEnter);
                    CPSettingsManager.ShowSettings();
                }
            }, false, true);
        }
    }
}
