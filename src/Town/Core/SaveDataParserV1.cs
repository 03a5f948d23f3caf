/*
 * The version-1 upgrade step rewrites each listed "$type" value in the save text from a bare type
 * name to its namespace-qualified name. It works by plain text replacement, not parsing. Two
 * nested type names written with "+" become top-level names in the Street namespace.
 */
using System;
using UnityEngine;

namespace DRATEREX.Town.Core {
	public class SaveDataParserV1 : SaveDataParser {
		public override string Parse(string source) {
			return ImplementNameSpaces(source);
		}

		private string ImplementNameSpaces(string source) {
			Debug.Log("Start implementing namespaced at "+Time.time);

			// Each pattern includes both quotes and exactly one space after the colon, so only
			// whole names in that exact spacing change. AnimalSaveData cannot match inside
			// AnimalGlassesSaveData, so the order of these calls does not matter.
			// Already-qualified values no longer match, so running the step twice gives the same
			// text.
			source = source.Replace("\"$type\": \"ItemSaveData\"", "\"$type\": \"DRATEREX.Town.Core.ItemSaveData\"");
            source = source.Replace("\"$type\": \"DrinkableSaveData\"", "\"$type\": \"DRATEREX.Town.Core.DrinkableSaveData\"");
			source = source.Replace("\"$type\": \"StreetHouse1Sofa+StreetHouse1SofaSaveData\"", "\"$type\": \"DRATEREX.Town.Street.StreetHouse1SofaSaveData\"");
            source = source.Replace("\"$type\": \"AnimalSaveData\"", "\"$type\": \"DRATEREX.Town.Core.AnimalSaveData\"");
            source = source.Replace("\"$type\": \"AnimalGlassesSaveData\"", "\"$type\": \"DRATEREX.Town.Core.AnimalGlassesSaveData\"");
            source = source.Replace("\"$type\": \"ConsumeableSaveData\"", "\"$type\": \"DRATEREX.Town.Core.ConsumeableSaveData\"");
            source = source.Replace("\"$type\": \"StreetHouse1PlateSaveData\"", "\"$type\": \"DRATEREX.Town.Street.StreetHouse1PlateSaveData\"");
            source = source.Replace("\"$type\": \"StreetHouse1ForkSaveData\"", "\"$type\": \"DRATEREX.Town.Street.StreetHouse1ForkSaveData\"");
            source = source.Replace("\"$type\": \"RadioSaveData\"", "\"$type\": \"DRATEREX.Town.Street.RadioSaveData\"");
            source = source.Replace("\"$type\": \"BookSavaData\"", "\"$type\": \"DRATEREX.Town.Core.BookSaveData\"");
            source = source.Replace("\"$type\": \"WearableSaveData\"", "\"$type\": \"DRATEREX.Town.Core.WearableSaveData\"");
            source = source.Replace("\"$type\": \"StreetHouse1WashingMachine+StreetHouse1WashingMachineData\"", "\"$type\": \"DRATEREX.Town.Street.StreetHouse1WashingMachineData\"");
            source = source.Replace("\"$type\": \"AnimalHatSaveData\"", "\"$type\": \"DRATEREX.Town.Core.AnimalHatSaveData\"");
            source = source.Replace("\"$type\": \"CameraSaveData\"", "\"$type\": \"DRATEREX.Town.Core.CameraSaveData\"");
            source = source.Replace("\"$type\": \"ToyBallSaveData\"", "\"$type\": \"DRATEREX.Town.Street.ToyBallSaveData\"");
            source = source.Replace("\"$type\": \"ToothbrushSaveData\"", "\"$type\": \"DRATEREX.Town.Street.ToothbrushSaveData\"");
            source = source.Replace("\"$type\": \"DockData\"", "\"$type\": \"DRATEREX.Town.Core.DockData\"");
			
			Debug.Log("Finished implementing namespaced at "+Time.time);

			return source;
		}

		/// <summary>
		/// Inserts the version tag text before the first closing brace followed by the ItemData
		/// key. If that sequence is absent, IndexOf gives -1 and Insert throws.
		/// </summary>
		private string ImplementVersionNo(string source) {
			int lastItemSaveDataIndex = source.IndexOf("},\n    \"ItemData\"");
            source = source.Insert(lastItemSaveDataIndex, "\""+SaveDataParseManager.versionDataTag+"\": 1");
			
			return source;
		}
	}
}
