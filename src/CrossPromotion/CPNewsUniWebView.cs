using System.Collections.Generic;
using DRATEREX.Base;
using DRATEREX.CrossPromotion.Data;
using UnityEngine;

namespace DRATEREX.CrossPromotion
{
    public class CPNewsUniWebView : CPUniWebView, IInitializable
    {

        public override string SetURLAdresssforWebView()
        { 
            return CPDataManager.Data.newsPage.newsPageURL;
        }

        /// <summary>
        /// Copies the news page URL from CPDataManager.Data into urlAddress once, so later changes
        /// to that data are not picked up until this runs again.
        /// </summary>
        public override void Initialize()
        {
            urlAddress = SetURLAdresssforWebView();
        }
        public override void ShowWebView()
        {
            base.ShowWebView();
        }

        public override void OnMessageReceived(UniWebView webView, UniWebViewMessage message)
        {
            // Base handling runs for every message; the check below only adds analytics.
            base.OnMessageReceived(webView, message);
            // Only a "NewsPageVideoTap" message is logged, as the Flurry event "NewsPage_VideoTap"
            // carrying the message's TileID argument.
            if (message.path == "NewsPageVideoTap")
            {
                var eventName = "NewsPage_VideoTap";
                var parameter = new Dictionary<string, string>();
                parameter.Add ("TileID", message.args ["TileID"]);
                DPAnalytics.LogEventFlurry (eventName, parameter);
            }
        }
    }
}
