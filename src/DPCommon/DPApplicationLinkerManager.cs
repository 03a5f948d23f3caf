using UnityEngine;
using UnityEngine.Android;

namespace DPCommon
{
    /// <summary>
    /// Links between the games of the series and the store, and the storage permission, as the
    /// device answers them.
    /// </summary>
    public static class DPApplicationLinkerManager
    {
        private static bool portalLinkArrived;

        /// <summary>
        /// A game started through a link finds it in absoluteURL; each later arrival, the same
        /// link again included, is told by deepLinkActivated.
        /// </summary>
        static DPApplicationLinkerManager()
        {
            portalLinkArrived = !string.IsNullOrEmpty(Application.absoluteURL);
            Application.deepLinkActivated += link => portalLinkArrived = true;
        }

        /// <summary>
        /// True once for each time another game opened this one, or brought it back, with a link.
        /// </summary>
        public static bool HasPortal()
        {
            bool arrived = portalLinkArrived;
            portalLinkArrived = false;
            return arrived;
        }

        public static bool HasApplicationInstalled(string appURL)
        {
            return Application.CanOpenURL(appURL);
        }

        public static bool TryOpenApplication(string appURL)
        {
            if (!Application.CanOpenURL(appURL)) {
                return false;
            }
            Application.OpenURL(appURL);
            return true;
        }

        public static void TryOpenAppstore(string storeLink)
        {
            Application.OpenURL(storeLink);
        }

        /// <summary>
        /// Only Android asks for the storage permission; elsewhere it is always there.
        /// </summary>
        public static bool GetExternalStoragePermission()
        {
            return Application.platform != RuntimePlatform.Android || Permission.HasUserAuthorizedPermission(Permission.ExternalStorageWrite);
        }

        public static bool ShouldShowExternalStoragePermissionRationale()
        {
            return Application.platform == RuntimePlatform.Android && Permission.ShouldShowRequestPermissionRationale(Permission.ExternalStorageWrite);
        }

        public static void RequestExternalStoragePermission()
        {
            if (Application.platform == RuntimePlatform.Android) {
                Permission.RequestUserPermission(Permission.ExternalStorageWrite);
            }
        }
    }
}
