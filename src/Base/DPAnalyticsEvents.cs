/*
 * Holds the event name strings sent to analytics, grouped by screen: parental lock, news,
 * cross-promo, about-us, settings and interstitials. Callers use these constants instead of
 * literals so the same name is sent from every call site.
 */
namespace DRATEREX.Base
{
    public class DPAnalyticsEvents
    {
        public const string         ParentsLockShow = "Lock_Show";
        public const string         ParentsLockSuccess = "Lock_Success";
        public const string         ParentsLockFail = "Lock_Fail";
        public const string         ParentsLockClose = "Lock_Close";

        public const string         CPNewsPageEnter = "NewsPage_Enter";
        public const string         CPNewsPageVideoTap = "NewsPage_VideoTap";
        /// <summary>
        /// Unlike the other news events, this one is prefixed "NewsPopup_".
        /// </summary>
        public const string         CPNewsPagePopupClosed = "NewsPopup_Closed";

        public const string         CPPromoPageEnter = "CrossPromo_Enter";
        public const string         CPPromoPageFeatureBuyTap = "CrossPromo_FeatureBuyTap";
        public const string         CPPromoPageNormalBuyTap = "CrossPromo_NormalBuyTap";
        public const string         CPPromoPageFeatureVideoTap = "CrossPromo_FeatureVideoTap";
        public const string         CPPromoPageNormalVideoTap = "CrossPromo_NormalVideoTap";
        public const string         CPPromoPageNewsletterTap = "CrossPromo_NewsletterTap";

        /// <summary>
        /// The CPAboutUsPage constants send names prefixed "Parents_", so reports list them under
        /// that prefix rather than an about-us one.
        /// </summary>
        public const string         CPAboutUsPageTap = "Parents_Tap";
        public const string         CPAboutUsPageEnter = "Parents_Enter";
        public const string         CPAboutUsPagePrivacyPolicyTap = "Parents_PrivacyPolicyTap";
        public const string         CPAboutUsPageSupportTap = "Parents_SupportTap";
        public const string         CPAboutUsPageGameInfoTap = "Parents_GameInfoTap";
        /// <summary>
        /// The value sent is "Parents_ExpandTextTap", not a learn-more name.
        /// </summary>
        public const string         CPAboutUsPageLearnMoreTap = "Parents_ExpandTextTap";
        public const string         CPAboutUsPageRateUsTap = "Parents_RateUsTap";
        public const string         CPAboutUsPageNewsletterTap = "Parents_NewsletterTap";

        public const string         CPSettingsPageEnter = "Settings_Enter";
        public const string         CPSettingsPagePromoSwitch = "Settings_PromoTap";
        public const string         CPSettingsPageResetData = "Settings_ResetData";

        public const string         InterstitialLoad = "Interstitial_Load";
    }
}
