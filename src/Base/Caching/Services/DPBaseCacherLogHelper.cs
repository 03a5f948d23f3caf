/*
 * Writes messages to the framework log under the DPBaseCacher tag, optionally followed by a
 * readable form of the data involved. Dictionaries print as {key: value} and other collections as
 * [a, b], both recursively. For example, a dictionary mapping "a" to the list 1, 2 prints as {a:
 * [1, 2]}.
 */
using System.Collections;
using System.Linq;

namespace DRATEREX.Base.Caching.Services
{
    /// <summary>
    /// Writes the cacher's steps to the framework log, with the data they touched.
    /// </summary>
    public static class DPBaseCacherLogHelper
    {
        public static void Log(string message)
        {
            DPLogger.Log("DPBaseCacher", " " + message);
        }

        public static void Log(string message, object data)
        {
            Log(message + " " + Describe(data));
        }

        private static string Describe(object data)
        {
            if (data is IDictionary dictionary) {
                // Dictionaries are checked before other collections; otherwise they would fall
                // into the IEnumerable branch and print their entries as pairs. Keys use their own
                // ToString, and only values are described recursively.
                return "{" + string.Join(", ", dictionary.Keys.Cast<object>().Select(key => key + ": " + Describe(dictionary[key]))) + "}";
            }
            // Strings are excluded because a string is also an enumerable of chars and would
            // otherwise print as [h, i].
            if (data is IEnumerable items && !(data is string)) {
                return "[" + string.Join(", ", items.Cast<object>().Select(Describe)) + "]";
            }
            return data == null ? "null" : data.ToString();
        }
    }
}
