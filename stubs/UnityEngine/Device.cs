// Engine stand-in (Unity): the device's permissions and the remote settings service, answered from
// what the host set (EngineHost.GrantedPermissions, RemoteSettings values).
using System.Collections.Generic;

namespace UnityEngine {
    /// <summary>Remote settings as last fetched; none unless the host gives some, as when the service is unreachable.</summary>
    public static class RemoteSettings {
        internal static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out string v) ? v : defaultValue;

        /// <summary>The host's way to give values, as the service would send them.</summary>
        public static void SetValue(string key, string value) => values[key] = value;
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
