using UnityEngine;

namespace DRATEREX.CrossPromotion
{
    /// <summary>
    /// Base of the cross promotion's web pages: the module's button opens urlAddress in an in-app
    /// web view, and the page's messages come to OnMessageReceived.
    /// </summary>
    public abstract class CPUniWebView : MonoBehaviour, IInitializable
    {
        /// <summary>
        /// The page to open; Initialize sets it from the backend data.
        /// </summary>
        protected string urlAddress;

        private UniWebView view;

        public abstract string SetURLAdresssforWebView();

        public abstract void Initialize();

        /// <summary>
        /// The module's button: opens the page.
        /// </summary>
        public void OnButtonClicked()
        {
            ShowWebView();
        }

        public virtual void ShowWebView()
        {
            ShowWebView(0f);
        }

        /// <summary>
        /// Shows the page, fading in over fadeDuration seconds when that is above zero. Without an
        /// address, from the backend, there is nothing to show.
        /// </summary>
        public void ShowWebView(float fadeDuration)
        {
            if (string.IsNullOrEmpty(urlAddress))
            {
                Debug.LogWarning(GetType().Name + ": no page address to show.");
                return;
            }

            if (view == null)
            {
                view = gameObject.AddComponent<UniWebView>();
                view.OnMessageReceived += OnMessageReceived;
            }

            if (view.Url != urlAddress)
            {
                view.Load(urlAddress);
            }
            view.Show(fadeDuration > 0f, UniWebViewTransitionEdge.None, fadeDuration, null);
        }

        /// <summary>
        /// A message from the page. "close" hides the page, closes its module and frees the screen.
        /// </summary>
        public virtual void OnMessageReceived(UniWebView webView, UniWebViewMessage message)
        {
            if (message.path == "close")
            {
                webView.Hide(true, UniWebViewTransitionEdge.None, 0.3f, null);

                CPModule module = GetComponentInParent<CPModule>();
                if (module != null)
                {
                    module.OnCloseModule();
                }
                CPLoader.SetIsModuleOnScreen = false;
            }
        }
    }
}
