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
        private static string handledPortalLink = string.Empty;

        /// <summary>
        /// True once for each link that another game opened this one with.
        /// </summary>
        public static bool HasPortal()
        {
            string link = Application.absoluteURL;
            if (string.IsNullOrEmpty(link) || link == handledPortalLink) {
                return false;
            }
            handledPortalLink = link;
            return true;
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
