/*
 * Serializable holders for the framework's run-time settings, each created with default values, so
 * a fresh DPRuntimeCoreData always has both sections.
 */
using System;

namespace DRATEREX.Base
{
    /// <summary>
    /// The framework's settings for this run: analytics and cross promotion.
    /// </summary>
    [Serializable]
    public class DPRuntimeCoreData
    {
        public DPAnalyticsInformationData analyticsInformationData = new DPAnalyticsInformationData();
        public DPCrossPromotionInformationData crossPromotionInformationData = new DPCrossPromotionInformationData();
    }

    [Serializable]
    public class DPAnalyticsInformationData
    {
        /// <summary>
        /// Analytics as a whole starts on. Of the two provider switches below, only the first
        /// starts on, and both keys start empty.
        /// </summary>
        public bool enabled = true;
        public bool flurryEnabled = true;
        public bool localyticsEnabled;
        public string keyFlurry = string.Empty;
        public string keyLocalytics = string.Empty;
    }

    [Serializable]
    public class DPCrossPromotionInformationData
    {
        /// <summary>
        /// The versions have no default and stay null until set. OverlayMode starts at its enum's
        /// zero value.
        /// </summary>
        public string version;
        public string apiVersion;
        public DPInformationDataMessage.OverlayModeTypes OverlayMode;
    }
}
