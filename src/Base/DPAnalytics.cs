/*
 * Wraps analytics for Flurry (through the Prime31 plugin) and Localytics behind static methods
 * that do nothing until Initialize succeeds. Initialize reads the enable flags and keys from
 * DPBase.Instance.RuntimeCoreData.analyticsInformationData and starts a Flurry session when Flurry
 * is on. It also turns on Flurry verbose logging when DPLogger is enabled. Each public logging
 * method writes a line to DPLogger, and the Flurry ones then forward the event to FlurryAnalytics.
 */
using Prime31;
using System.Collections.Generic;

namespace DRATEREX.Base
{
    public class DPAnalytics
    {
        static string                   keyFlurry;
        static string                   keyLocalytics;

        //////////////////////////////////////////////////////////////////////////
        // Init
        //////////////////////////////////////////////////////////////////////////

        static bool                     isFlurryEnabled;
        static bool                     isLocalyticsEnabled;

        /// <summary>
        /// Set only at the end of a successful Initialize and never cleared, so it both blocks
        /// repeated setup and gates every public logging call.
        /// </summary>
        static bool                     isInitialized;

        public static void Initialize()
        {
            // When analytics is disabled in the core data, nothing is set and isInitialized stays
            // false. Every later logging call is then skipped, and a later Initialize call checks
            // the flag again.
            if (!isInitialized && DPBase.Instance.RuntimeCoreData.analyticsInformationData.enabled) {
                isFlurryEnabled = DPBase.Instance.RuntimeCoreData.analyticsInformationData.flurryEnabled;
                isLocalyticsEnabled = DPBase.Instance.RuntimeCoreData.analyticsInformationData.localyticsEnabled;

                TryFlurryEnabled();
                TryLocalyticsEnabled();

                // Reads the provider flags set just above, so it must come after them.
                OnTestModeAllow();

                isInitialized = true;
            }
        }

        static void OnTestModeAllow()
        {
            // Verbose provider logging is tied to DPLogger, so it is turned on only when this
            // app's own logging is on.
            if (DPLogger.IsEnabled) {
                if (isFlurryEnabled) {
                    DPLogger.Log(typeof(DPAnalytics).Name, " Tracking: Enabling verbose log on Flurry");

                    FlurryAnalytics.setLogEnabled(true);
                }

                if (isLocalyticsEnabled) {
                    DPLogger.Log(typeof(DPAnalytics).Name, " Tracking: Enabling verbose log on Localytics");
                }
            }
        }

        //////////////////////////////////////////////////////////////////////////
        // Static
        //////////////////////////////////////////////////////////////////////////

        static string DictToString(Dictionary<string, string> source)
        {
            // Joins pairs as "key=value " with a trailing space, in the dictionary's enumeration
            // order. For example, {a:1, b:2} gives "a=1 b=2 ", and null gives an empty string.
            string result = string.Empty;

            if (source != null) {
                foreach (KeyValuePair<string, string> pair in source) {
                    result += pair.Key + "=" + pair.Value + " ";
                }
            }

            return result;
        }

        //////////////////////////////////////////////////////////////////////////
        // Flurry
        //////////////////////////////////////////////////////////////////////////

        static void TryFlurryEnabled()
        {
            if (isFlurryEnabled) {
                keyFlurry = DetermineFlurryKey();

                FlurryAnalytics.startSession(keyFlurry, false);
            }
        }

        static string DetermineFlurryKey()
        {
            string result = DPBase.Instance.RuntimeCoreData.analyticsInformationData.keyFlurry;

            // Logs only whether a key is configured, not the key itself.
            DPLogger.Log(typeof(DPAnalytics).Name, " Tracking: DetermineFlurryKey: " + (string.IsNullOrEmpty(result) ? "<none>" : "<set>"));

            return result;
        }

        public static void LogEventFlurry(string name)
        {
            if (isInitialized) {
                DPLogger.Log(typeof(DPAnalytics).Name, " Tracking: LogEventFlurry: " + name);

                FlurryAnalytics.logEvent(name);
            }
        }

        public static void StartTimedEventFlurry(string name)
        {
            if (isInitialized) {
                DPLogger.Log(typeof(DPAnalytics).Name, " Tracking: StartTimedEventFlurry: " + name);

                // Passing true makes this a timed event, which StopTimedEventFlurry later ends
                // under the same name.
                FlurryAnalytics.logEvent(name, true);
            }
        }

        public static void LogEventFlurry(string name, Dictionary<string, string> pars)
        {
            if (isInitialized) {
                string parsString = DictToString(pars);

                DPLogger.Log(typeof(DPAnalytics).Name, " Tracking: LogEventFlurry: " + name + " " + parsString);

                FlurryAnalytics.logEvent(name, pars);
            }
        }

        public static void StartTimedEventFlurry(string name, Dictionary<string, string> pars)
        {
            if (isInitialized) {
                string parsString = DictToString(pars);

                DPLogger.Log(typeof(DPAnalytics).Name, " Tracking: StartTimedEventFlurry: " + name + " " + parsString);

                FlurryAnalytics.logEvent(name, pars, true);
            }
        }

        public static void StopTimedEventFlurry(string name, Dictionary<string, string> pars = null)
        {
            if (isInitialized) {
                string parsString = DictToString(pars);

                DPLogger.Log(typeof(DPAnalytics).Name, " Tracking: StopTimedEventFlurry: " + name + " " + parsString);

                // Picks the endTimedEvent overload by whether parameters were given, so a null
                // pars is never passed to the plugin.
                if (pars == null) {
                    FlurryAnalytics.endTimedEvent(name);
                } else {
                    FlurryAnalytics.endTimedEvent(name, pars);
                }
            }
        }
        //////////////////////////////////////////////////////////////////////////
        // Localytics
        /////////////////////////////////////////////////////////////////////////

        static void TryLocalyticsEnabled()
        {
            if (isLocalyticsEnabled) {
                // The key is only stored in keyLocalytics; unlike Flurry, no session is started
                // here.
                keyLocalytics = DetermineLocalyticsKey();
            }
        }

        static string DetermineLocalyticsKey()
        {
            string result = DPBase.Instance.RuntimeCoreData.analyticsInformationData.keyLocalytics;

            DPLogger.Log(typeof(DPAnalytics).Name, " Tracking: DetermineLocalyticsKey: " + (string.IsNullOrEmpty(result) ? "<none>" : "<set>"));

            return result;
        }

        public static void LogEventLocalytics(string name)
        {
            // Like the Flurry methods, this does nothing before Initialize succeeds, and it writes
            // only to DPLogger.
            if (isInitialized) {
                DPLogger.Log(typeof(DPAnalytics).Name, " Tracking: LogEventLocalytics: " + name);
            }
        }

        public static void LogEventLocalytics(string name, Dictionary<string, string> pars)
        {
            if (isInitialized) {
                string parsString = DictToString(pars);

                DPLogger.Log(typeof(DPAnalytics).Name, " Tracking: LogEventLocalytics: " + name + " " + parsString);
            }
        }
    }
}
