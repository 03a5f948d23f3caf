// Stand-in for Prime31's Flurry analytics plug-in: the analytics service is not reached; each call
// is written to the log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Prime31 {
    public static class FlurryAnalytics {
        /// <summary>
        /// enableCrashReporting is ignored and only the key is logged; Prime31's plug-in starts a
        /// Flurry session through the native SDK.
        /// </summary>
        public static void startSession(string apiKey, bool enableCrashReporting) => Write("startSession " + apiKey);
        public static void setLogEnabled(bool shouldEnable) => Write("setLogEnabled " + shouldEnable);
        public static void logEvent(string eventName, bool isTimed = false) => Write("logEvent " + eventName + (isTimed ? " (timed)" : ""));
        public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed = false) =>
            Write("logEvent " + eventName + Format(parameters) + (isTimed ? " (timed)" : ""));
        public static void endTimedEvent(string eventName) => Write("endTimedEvent " + eventName);
        public static void endTimedEvent(string eventName, Dictionary<string, string> parameters) => Write("endTimedEvent " + eventName + Format(parameters));

        private static string Format(Dictionary<string, string> parameters) =>
            parameters == null ? "" : " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}";

        private static void Write(string call) => Debug.Log("Flurry: " + call);
    }
}
