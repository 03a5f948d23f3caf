using UnityEngine;

namespace DRATEREX.Base
{
    /// <summary>
    /// The framework's log. It writes only while enabled, which development builds are from the start.
    /// </summary>
    public static class DPLogger
    {
        public static bool IsEnabled = Debug.isDebugBuild;

        public static void Log(string tag, string message)
        {
            if (IsEnabled) {
                Debug.Log("[" + tag + "]" + message);
            }
        }
    }
}
