/*
 * Upgrades serialized save text to the newest format known here. The version is read from the
 * digits after the version tag. Each parser from that index to the end of the array then runs in
 * turn on the previous one's output. Text without the tag counts as version 0 and goes through
 * every parser.
 */
using System;
using UnityEngine;

namespace DRATEREX.Town.Core {

	public class SaveDataParseManager {
		
		public static string versionDataTag = "dataVersionNo";
		public static int versionTagLength = 20;

		private static SaveDataParser[] parsers;
		
		public static string TryParseSaveData(string source) {
			
			if(parsers == null) {
				SetUpParsers();
			}
			return ParseToTargetVersion(source);
		}

		private static string ParseToTargetVersion(string source) {
			
			int dataVersion = GetDataVersion(source);

			// Parser i upgrades version i text, so a version at or above the parser count returns
			// the text unchanged.
			for(int i = dataVersion; i < parsers.Length; i++) {
				source = parsers[i].Parse(source);
			}
			
			return source;
		}

		private static void SetUpParsers() {
			parsers = new SaveDataParser[1] {
				new SaveDataParserV1()
			};
		}

		/// <summary>
		/// Reads the last two characters of a 20 char window starting at the tag as digits. A tag
		/// too near the end of the string makes ToCharArray throw.
		/// </summary>
		private static int GetDataVersion(string source) {
			int dataVersion = 0;

			if(source.Contains(versionDataTag)) {
				
				int index = source.IndexOf(versionDataTag);
				char[] chunk = source.ToCharArray(index, versionTagLength);
				bool gotFirstChar = false;

				try {
					int firstNumber = Convert.ToInt32(chunk[versionTagLength-1].ToString());
					dataVersion = firstNumber;
					gotFirstChar = true;
				} catch (Exception e) {
						Debug.LogError("Problem reading savedata version : "+e);
				}

				try {
				
					int secondNumber = Convert.ToInt32(chunk[versionTagLength-2].ToString());
					// Example: a window ending in "12" gives 2 + 1*10 = 12. If only the tens
					// character parses, it alone becomes the version.
					dataVersion = gotFirstChar ? dataVersion + (secondNumber * 10) : secondNumber;
				} catch (Exception e) {
					Debug.LogError("Problem reading savedata version : "+e);
				}
			}

			return dataVersion;
		}
	}
}
