using System.Collections.Generic;
using DRATEREX.Base;
using DRATEREX.CrossPromotion.Data;
using DPParentsLock;
using UnityEngine;

namespace DRATEREX.CrossPromotion
{
    //This is the implementation of our uniWebView, which is the Uni Web Browser, the browser is not showing up with the other samples
    //Needed so we can keep the browser alive while switching scenes
    public class CPPromoUniWebView : CPUniWebView, IInitializable
    {
        public override string SetURLAdresssforWebView()
        {
            // This requires parsed backend data in CPDataManager.Data.
            return CPDataManager.Data.promoPage.promoPageUrl;
        }

        public override void Initialize()
        {
            // The URL is read once here, so later data changes are not picked up.
            urlAddress = SetURLAdresssforWebView();
        }

        //Only inform the right guy, means only if we want something from the cross promotion the parents lock will be called, not in settings or vice versa
        public override void OnMessageReceived(UniWebView webView, UniWebViewMessage message)
        {
            //put reaction to backend messages(message.path) here, by webbridge
            base.OnMessageReceived(webView, message);

            // These paths must match the strings the promo page sends.
            if (message.path == "CrossPromoFeatureBuyTap")
            {
                // Buy taps hide the web view and show the parents lock before any link is opened.
                OnMessageBuy(webView, message.rawMessage);
                string eventName = "CrossPromo_FeatureBuyTap";
                Dictionary<string, string> eventParams = new Dictionary<string, string>();
                // The page must send every argument read here. A missing key makes the indexer
                // throw.
                eventParams.Add("BundleIdentifier", message.args["BundleIdentifier"]);
                eventParams.Add("SliderID", message.args["SliderID"]);
                DPAnalytics.LogEventFlurry(eventName, eventParams);
            }
            else if (message.path == "CrossPromoNormalBuyTap")
            {
                OnMessageBuy(webView, message.rawMessage);
                string eventName = "CrossPromo_NormalBuyTap";
                Dictionary<string, string> eventParams = new Dictionary<string, string>();
                eventParams.Add("BundleIdentifier", message.args["BundleIdentifier"]);
                eventParams.Add("TileID", message.args["TileID"]);
                eventParams.Add("CategoryID", message.args["CategoryID"]);
                DPAnalytics.LogEventFlurry(eventName, eventParams);
            }
            else if (message.path == "CrossPromoFeatureVideoTap")
            {
                // Video taps are only logged, with no parents lock.
                string eventName = "CrossPromo_FeatureVideoTap";
                Dictionary<string, string> eventParams = new Dictionary<string, string>();
                eventParams.Add("BundleIdentifier", message.args["BundleIdentifier"]);
                eventParams.Add("SliderID", message.args["SliderID"]);
                DPAnalytics.LogEventFlurry(eventName, eventParams);
            }
            else if (message.path == "CrossPromoNormalVideoTap")
            {
                string eventName = "CrossPromo_NormalVideoTap";
                Dictionary<string, string> eventParams = new Dictionary<string, string>();
                eventParams.Add("BundleIdentifier", message.args["BundleIdentifier"]);
                eventParams.Add("TileID", message.args["TileID"]);
                eventParams.Add("CategoryID", message.args["CategoryID"]);
                DPAnalytics.LogEventFlurry(eventName, eventParams);
            }
            else if (message.path == "CrossPromoNewsletterTap")
            {
                // Newsletter and rate-me taps also go through the parents lock.
                OnMessageBuy(webView, message.rawMessage);
                DPAnalytics.LogEventFlurry("Parents_NewsletterTap");
            }
            else if (message.path == "CrossPromoRateMeTap")
            {
                OnMessageBuy(webView, message.rawMessage);
                DPAnalytics.LogEventFlurry("Parents_RateUsTap");
            }
        }

        //Call the parents lock and close our WebView
        private void OnMessageBuy(UniWebView webView, object Url)
        {
            // The raw message is stored under "url" for ParentsLockTapCallback to read.
            Dictionary<string, object> customArguments = new Dictionary<string, object>();
            customArguments.Add("url", Url);
            DPParentsLockManager.Show(ParentsLockTapCallback, true, false, customArguments);
            // Hides over 0.3 seconds. The restore below uses the same duration.
            webView.Hide(true, UniWebViewTransitionEdge.None, 0.3f, null);
        }

        //Call back from our parents lock only if we called him from the crossPromotion promo, nor anywhere else
        private void ParentsLockTapCallback(bool ageVerificationSucceed, Dictionary<string, object> customArguments)
        {
            if (ageVerificationSucceed)
            {
                // The lock is closed before the link opens.
                DPParentsLockManager.ForceParentLockToClose();

                object url;
                customArguments.TryGetValue("url", out url);

                string rawMessage = url as string;
                // Splitting on "Url=" turns "x?Url=y" into ["x?", "y"], so index 1 is the link.
                // The raw message must contain "Url=".
                string[] UrlArray = rawMessage != null ? rawMessage.Split(new string[] {"Url="}, System.StringSplitOptions.None) : null;

                if (UrlArray != null)
                {
                    // The web view is restored at once, then the link opens outside the app.
                    ShowWebView(0);
                    Application.OpenURL(UrlArray[1]);
                }
                else
                {
                    // With no string message, the view is only restored, using the same 0.3
                    // seconds as the hide.
                    ShowWebView(0.3f);
                }
            }
            else
            {
                // A failed or cancelled gate only restores the web view.
                ShowWebView(0);
            }
        }
    }
}
