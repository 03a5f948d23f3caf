/*
 * Tags item ID strings with a prefix, "S-" for static and "F-" for fixed, and tests for or strips
 * those prefixes. An ID with neither prefix counts as normal.
 */
using System;

namespace DRATEREX.Town.Core {
	public static class SaveDataHelper {
		private static string STATIC_PREFIX = "S-";
		private static string FIXED_ID_PREFIX = "F-";
		private static string NORMAL_PREFIX = String.Empty;
		
		public static string CreateStaticID(string id) {
			return STATIC_PREFIX + id;
		}

		public static string CreateFixedID(string id) {
			return FIXED_ID_PREFIX + id;
		}

		/// <summary>
		/// The static prefix is tested first. Example: "F-Door" becomes "Door", and an unprefixed
		/// ID comes back unchanged.
		/// </summary>
		public static string CreateNormalID(string specialid) {
			if(IsStaticID(specialid)) {
				return specialid.Replace(STATIC_PREFIX, NORMAL_PREFIX);
			} else if (IsFixedID(specialid)) {
				return specialid.Replace(FIXED_ID_PREFIX, NORMAL_PREFIX);
			} else {
				return specialid;
			}
		}

		public static bool IsStaticID(string id) {
			return id.StartsWith(STATIC_PREFIX);
		}
		public static bool IsFixedID(string id) {
			return id.StartsWith(FIXED_ID_PREFIX);
		}

		public static bool IsNormalID(string id) {
			return !IsStaticID(id) && !IsFixedID(id);
		}
	}
}
