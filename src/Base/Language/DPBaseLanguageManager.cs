/*
 * Loads each module's texts on first use from a tab-separated Resources table and keeps them in
 * memory, keyed by module, then text key, then language. A lookup returns the text in the device's
 * language, falls back to English, and finally to the key itself. Loading happens synchronously,
 * so callers can ask for a text without loading the module first.
 */
using System;
using System.Collections.Generic;
using DRATEREX.Base.Language.Services;
using UnityEngine;

namespace DRATEREX.Base.Language
{
    /// <summary>
    /// Holds each module's texts, loaded from Resources/Languages/[module key]: a tab-separated table
    /// whose first row names the languages and whose other rows start with the text's key.
    /// </summary>
    public class DPBaseLanguageManager
    {
        private const string LanguageFolder = "Languages/";

        private static DPBaseLanguageManager instance;

        /// <summary>
        /// Keyed by module, then by text key, then by language.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, Dictionary<DPBaseLanguage, string>>> moduleTexts =
            new Dictionary<string, Dictionary<string, Dictionary<DPBaseLanguage, string>>>();

        public static DPBaseLanguageManager Instance {
            get {
                if (instance == null) {
                    instance = new DPBaseLanguageManager();
                }
                return instance;
            }
        }

        /// <summary>
        /// The device language, or English when there are no texts for it.
        /// </summary>
        public DPBaseLanguage Language {
            get { return DPBaseLanguageChecker.GetLanguage(); }
        }

        public void LoadModuleLanguage(string moduleKey, Action onComplete)
        {
            // Each module is read from Resources only once; later calls use the cached dictionary.
            if (!moduleTexts.ContainsKey(moduleKey)) {
                TextAsset table = Resources.Load<TextAsset>(LanguageFolder + moduleKey);
                if (table == null) {
                    Debug.LogError("No language texts found inside Resources/" + LanguageFolder + moduleKey + " !");
                }
                // A missing table is cached as an empty dictionary. That way it is not looked up
                // again, and every text for that module comes back as its key.
                moduleTexts[moduleKey] = table != null ? Parse(table.text) : new Dictionary<string, Dictionary<DPBaseLanguage, string>>();
            }

            if (onComplete != null) {
                // The table is already loaded when the callback runs, because loading is
                // synchronous.
                onComplete();
            }
        }

        /// <summary>
        /// The text in the current language, else in English, else the key itself.
        /// </summary>
        public string GetModuleLocalizedText(string moduleKey, string textKey, bool upperCase)
        {
            // This makes sure the module is in the cache, so the indexer below cannot miss.
            LoadModuleLanguage(moduleKey, null);

            string text = textKey;
            Dictionary<DPBaseLanguage, string> translations;
            if (moduleTexts[moduleKey].TryGetValue(textKey, out translations)) {
                if (!translations.TryGetValue(Language, out text) && !translations.TryGetValue(DPBaseLanguage.English, out text)) {
                    // A failed TryGetValue leaves text as null, so the key has to be put back.
                    // Example: a key with only a French entry, read on a German device, finds
                    // neither German nor English and returns the key.
                    text = textKey;
                }
            }

            // Upper-casing uses the invariant culture, so the result does not depend on the
            // machine's culture rules.
            return upperCase ? text.ToUpperInvariant() : text;
        }

        private static Dictionary<string, Dictionary<DPBaseLanguage, string>> Parse(string table)
        {
            Dictionary<string, Dictionary<DPBaseLanguage, string>> texts = new Dictionary<string, Dictionary<DPBaseLanguage, string>>();
            // Carriage returns are removed first, so files with either line ending split into the
            // same rows.
            string[] rows = table.Replace("\r", string.Empty).Split('\n');
            // The header's first cell is the key column and is never read as a language.
            string[] header = rows[0].Split('\t');

            for (int row = 1; row < rows.Length; row++) {
                string[] cells = rows[row].Split('\t');
                // Blank lines, including the one after a trailing newline, have an empty first
                // cell and are skipped.
                if (cells[0].Length == 0) {
                    continue;
                }

                Dictionary<DPBaseLanguage, string> translations = new Dictionary<DPBaseLanguage, string>();
                for (int column = 1; column < cells.Length && column < header.Length; column++) {
                    DPBaseLanguage language;
                    // Header cells that are not DPBaseLanguage names are ignored, and so are empty
                    // cells. A missing translation then falls back to English. Example: header
                    // "key, English, French" with the row "hello, Hello, Bonjour" stores hello as
                    // {English: Hello, French: Bonjour}.
                    if (Enum.TryParse(header[column], out language) && cells[column].Length > 0) {
                        translations[language] = cells[column];
                    }
                }
                // If a key appears twice, the later row replaces the earlier one.
                texts[cells[0]] = translations;
            }

            return texts;
        }
    }
}
