// Engine stand-in (Unity): the device's permissions, answered from what the host set
// (EngineHost.GrantedPermissions), and the remote settings service, which is not reached.
using System.Collections.Generic;

namespace UnityEngine {
    /// <summary>Remote settings as last fetched: none, as when the service is unreachable.</summary>
    public static class RemoteSettings {
        public static bool HasKey(string key) => false;
        public static string GetString(string key, string defaultValue = "") => defaultValue;
    }
}

namespace UnityEngine.Android {
    public struct Permission {
        public const string ExternalStorageWrite = "android.permission.WRITE_EXTERNAL_STORAGE";

        internal static readonly HashSet<string> asked = new HashSet<string>();

        public static bool HasUserAuthorizedPermission(string permission) => EngineHost.GrantedPermissions.Contains(permission);

        /// <summary>True once the user was asked and refused, as the system answers it.</summary>
        public static bool ShouldShowRequestPermissionRationale(string permission) => asked.Contains(permission) && !HasUserAuthorizedPermission(permission);

        /// <summary>The system dialog: the player on this host grants what is asked.</summary>
        public static void RequestUserPermission(string permission) {
            asked.Add(permission);
            EngineHost.GrantedPermissions.Add(permission);
        }
    }
}
