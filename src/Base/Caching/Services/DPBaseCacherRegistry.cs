/*
 * Keeps an in-memory record of which file names were stored under each cache key and when each was
 * last registered, and persists it as JSON in Unity PlayerPrefs. A single shared instance is
 * created on first access to Instance. Callers mark files with UpdateEntry, drop them with
 * RemoveEntry, query them with IsEntryRegistered and prune stale ones with ClearOutdatedEntries.
 * Every change clears isRegistrySaved, and only a successful SaveRegistry sets it again, so
 * IsRegistrySaved tells callers whether a save is due. LoadRegistry replaces the in-memory data
 * with the stored copy, so it should run before entries are relied on.
 */
using System;
using System.IO;
using System.Collections.Generic;
using DRATEREX.Base;
using FullSerializer;

namespace DRATEREX.Base.Caching.Services
{
    public class DPBaseCacherRegistry
    {
        private static DPBaseCacherRegistry instance;

        private fsSerializer fullSerializer;
        /// <summary>
        /// The outer key is the cache key, the inner key is a file name, and the value is the local
        /// time that file was last registered.
        /// </summary>
        private Dictionary<string, Dictionary<string, DateTime>> registryCollection;
        /// <summary>
        /// The cutoff is fixed once, in the constructor, at 14 days before construction, and it
        /// does not move while the instance lives. For example, an instance built on the 20th has a
        /// cutoff of the 6th at the same hour, so only entries stamped before that count as
        /// outdated.
        /// </summary>
        private DateTime dateOutdated;
        private bool isRegistrySaved = true;

        private DPBaseCacherRegistry()
        {
            fullSerializer = new fsSerializer();
            registryCollection = new Dictionary<string, Dictionary<string, DateTime>>();
            dateOutdated = DateTime.Now.AddDays(-14);
        }

        public static DPBaseCacherRegistry Instance
        {
            get {
                if (instance == null) {
                    instance = new DPBaseCacherRegistry();
                }

                return instance;
            }
        }

        public bool IsRegistrySaved {
            get {
                return isRegistrySaved;
            }
        }

        private string GetPrefsKey()
        {
            // The PlayerPrefs key is the full type name, so load, save and erase all use the same
            // single slot.
            return typeof(DPBaseCacherRegistry).ToString();
        }

        private void EraseRegistry()
        {
            DPBaseCacherLogHelper.Log("Erasing registry");
            registryCollection = new Dictionary<string, Dictionary<string, DateTime>>();
            // Clears both the in-memory collection and the stored copy, so a bad stored value is
            // not parsed again on the next load.
            UnityEngine.PlayerPrefs.DeleteKey(GetPrefsKey());
        }

        /// <summary>
        /// Returns false both when nothing is stored and when parsing or deserializing fails. Only
        /// the failure case erases data and marks the registry unsaved.
        /// </summary>
        public bool LoadRegistry()
        {
            DPBaseCacherLogHelper.Log("Trying to load registry from prefs");
            bool loaded = false;

            if (UnityEngine.PlayerPrefs.HasKey(GetPrefsKey())) {
                string prefsData = UnityEngine.PlayerPrefs.GetString(GetPrefsKey());

                fsData data = null;
                fsResult result = fsResult.Success;

                // Adding fsResult values merges the parse and deserialize outcomes, so a failure
                // in either step makes Succeeded false.
                result += fsJsonParser.Parse(prefsData, out data);
                // Deserializes by reference into the field itself, so on success the stored
                // collection replaces the current one.
                result += fullSerializer.TryDeserialize(data, ref registryCollection);

                loaded = result.Succeeded;

                if (loaded) {
                    DPBaseCacherLogHelper.Log("Registry loaded", registryCollection);
                } else {
                    DPBaseCacherLogHelper.Log("Loading registry failed");
                    EraseRegistry();
                    isRegistrySaved = false;
                }
            }

            return loaded;
        }

        /// <summary>
        /// When serialization fails, nothing is written, false is returned and isRegistrySaved is
        /// left as it was.
        /// </summary>
        public bool SaveRegistry()
        {
            DPBaseCacherLogHelper.Log("Saving registry", registryCollection);
            bool saved = false;

            fsData data = null;
            fsResult result = fullSerializer.TrySerialize(registryCollection, out data);

            if (result.Succeeded) {
                string prefsData = fsJsonPrinter.PrettyJson(data);

                UnityEngine.PlayerPrefs.SetString(GetPrefsKey(), prefsData);
                UnityEngine.PlayerPrefs.Save();

                isRegistrySaved = true;
                saved = true;
            }

            return saved;
        }

        public void UpdateEntry(string cacheKey, string fileName)
        {
            DPBaseCacherLogHelper.Log("Updating registry.\n Cache key: " + cacheKey + "\n File name: " + fileName);

            Dictionary<string, DateTime> fileNamesToDate;

            // The indexer overwrites an existing file name, so registering the same file twice
            // only refreshes its timestamp.
            if (registryCollection.TryGetValue(cacheKey, out fileNamesToDate)) {
                fileNamesToDate[fileName] = DateTime.Now;
            } else {
                registryCollection.Add(cacheKey, new Dictionary<string, DateTime>() { { fileName, DateTime.Now } });
            }

            isRegistrySaved = false;
        }

        public void UpdateEntry(string cacheKey, List<string> fileNames)
        {
            DPBaseCacherLogHelper.Log("Updating registry.\n Cache key: " + cacheKey + "\n File names: ", fileNames);

            Dictionary<string, DateTime> fileNamesToDate;

            // The key is added before the loop, so an empty fileNames list for a new key still
            // leaves that key registered with no files.
            if (!registryCollection.TryGetValue(cacheKey, out fileNamesToDate)) {
                fileNamesToDate = new Dictionary<string, DateTime>();
                registryCollection.Add(cacheKey, fileNamesToDate);
            }

            foreach(string fileName in fileNames) {
                fileNamesToDate[fileName] = DateTime.Now;
            }

            isRegistrySaved = false;
        }

        public void UpdateEntry(Dictionary<string, List<string>> entries)
        {
            foreach (KeyValuePair<string, List<string>> entry in entries) {
                UpdateEntry(entry.Key, entry.Value);
            }
        }

        public void RemoveEntry(string cacheKey, string fileName)
        {
            DPBaseCacherLogHelper.Log("Removing from registry.\n Cache key: " + cacheKey + "\n File name: " + fileName);

            Dictionary<string, DateTime> fileNamesToDate;

            if (registryCollection.TryGetValue(cacheKey, out fileNamesToDate)) {
                fileNamesToDate.Remove(fileName);

                // A cache key whose last file is removed is dropped entirely, so it no longer
                // appears in GetRegisteredCacheKeys.
                if (fileNamesToDate.Count == 0) {
                    registryCollection.Remove(cacheKey);
                }

                // The registry is flagged unsaved whenever the key exists, even if the file name
                // was absent. An unknown key changes nothing.
                isRegistrySaved = false;
            }
        }

        public void RemoveEntry(string cacheKey, List<string> fileNames)
        {
            DPBaseCacherLogHelper.Log("Removing from registry.\n Cache key: " + cacheKey + "\n File names: ", fileNames);

            Dictionary<string, DateTime> fileNamesToDate;

            if (registryCollection.TryGetValue(cacheKey, out fileNamesToDate)) {
                foreach(string fileName in fileNames) {
                    fileNamesToDate.Remove(fileName);
                }

                if (fileNamesToDate.Count == 0) {
                    registryCollection.Remove(cacheKey);
                }

                isRegistrySaved = false;
            }
        }

        public void RemoveEntry(Dictionary<string, List<string>> entries)
        {
            foreach(KeyValuePair<string, List<string>> entry in entries) {
                RemoveEntry(entry.Key, entry.Value);
            }
        }

        public bool IsEntryRegistered(string cacheKey, string fileName)
        {
            bool result = false;

            Dictionary<string, DateTime> fileNamesToDate;

            if (registryCollection.TryGetValue(cacheKey, out fileNamesToDate)) {
                result = fileNamesToDate.ContainsKey(fileName);
            }

            return result;
        }

        /// <summary>
        /// Returns true only when the key exists and every name is present, and
        /// notRegisteredFileNames lists the missing names. For an unknown key, all names are
        /// reported missing and the result is false, even when fileNames is empty.
        /// </summary>
        public bool IsEntryRegistered(string cacheKey, List<string> fileNames, out List<string> notRegisteredFileNames)
        {
            bool result = false;
            notRegisteredFileNames = new List<string>();

            Dictionary<string, DateTime> fileNamesToDate;

            if (registryCollection.TryGetValue(cacheKey, out fileNamesToDate)) {
                foreach(string fileName in fileNames) {
                    if (!fileNamesToDate.ContainsKey(fileName)) {
                        notRegisteredFileNames.Add(fileName);
                    }
                }

                result = notRegisteredFileNames.Count == 0;
            } else {
                notRegisteredFileNames = new List<string>(fileNames);
            }

            return result;
        }

        public bool IsEntryRegistered(Dictionary<string, List<string>> entries, out Dictionary<string, List<string>> notRegisteredEntries)
        {
            notRegisteredEntries = new Dictionary<string, List<string>>();

            List<string> notRegisteredFileNames;

            foreach(KeyValuePair<string, List<string>> entry in entries) {
                if (!IsEntryRegistered(entry.Key, entry.Value, out notRegisteredFileNames)) {
                    // Copies the list so each result entry owns its own list.
                    notRegisteredEntries.Add(entry.Key, new List<string>(notRegisteredFileNames));
                }
            }

            // Returns true only when no key reported missing names, so an empty entries dictionary
            // yields true.
            return notRegisteredEntries.Count == 0;
        }

        /// <summary>
        /// Removes every file stamped before dateOutdated and reports the removed names per cache
        /// key in removedOutdatedEntries.
        /// </summary>
        public void ClearOutdatedEntries(out Dictionary<string, List<string>> removedOutdatedEntries)
        {
            DPBaseCacherLogHelper.Log("Trying to remove outdated entries from registry");
            removedOutdatedEntries = new Dictionary<string, List<string>>();

            List<string> emptyCacheKeys = new List<string>();
            List<string> outdatedFileNames = new List<string>();

            foreach (KeyValuePair<string, Dictionary<string, DateTime>> cacheKeyToFileNamesToDate in registryCollection) {
                Dictionary<string, DateTime> fileNamesToDate = cacheKeyToFileNamesToDate.Value;

                foreach(KeyValuePair<string, DateTime> fileNameToDate in fileNamesToDate) {
                    if (AssertDateOutdated(fileNameToDate.Value)) {
                        outdatedFileNames.Add(fileNameToDate.Key);
                    }
                }

                // Inner removals wait until the inner loop has finished, because changing a
                // Dictionary while enumerating it throws.
                if (outdatedFileNames.Count > 0) {
                    removedOutdatedEntries.Add(cacheKeyToFileNamesToDate.Key, new List<string>(outdatedFileNames));

                    foreach(string fileName in outdatedFileNames) {
                        fileNamesToDate.Remove(fileName);
                    }

                    if (fileNamesToDate.Count == 0) {
                        // Empty keys are only collected here and removed after the outer loop, for
                        // the same reason: the outer dictionary is still being enumerated.
                        emptyCacheKeys.Add(cacheKeyToFileNamesToDate.Key);
                    }

                    if (isRegistrySaved) {
                        isRegistrySaved = false;
                    }

                    // The list is reused for the next cache key, so it must be emptied once its
                    // names are copied.
                    outdatedFileNames.Clear();
                }
            }

            foreach (string cacheKey in emptyCacheKeys) {
                registryCollection.Remove(cacheKey);
            }

            DPBaseCacherLogHelper.Log("Removed outdated entries", removedOutdatedEntries);
        }

        private bool AssertDateOutdated(DateTime date)
        {
            // The comparison is strict: a date exactly equal to the cutoff is not outdated.
            return DateTime.Compare(date, dateOutdated) < 0;
        }

        /// <summary>
        /// Returns a new list, so later registry changes do not alter it.
        /// </summary>
        public List<string> GetRegisteredCacheKeys()
        {
            List<string> cacheKeys = new List<string>();

            foreach (KeyValuePair<string, Dictionary<string, DateTime>> cacheKeyToFileNamesToDate in registryCollection) {
                cacheKeys.Add(cacheKeyToFileNamesToDate.Key);
            }

            return cacheKeys;
        }

        public List<string> GetRegisteredFileNames(string cacheKey)
        {
            List<string> fileNames = new List<string>();

            Dictionary<string, DateTime> fileNamesToDate;

            // An unknown cache key yields an empty list rather than null.
            if (registryCollection.TryGetValue(cacheKey, out fileNamesToDate)) {
                foreach (KeyValuePair<string, DateTime> fileNameToDate in fileNamesToDate) {
                    fileNames.Add(fileNameToDate.Key);
                }
            }

            return fileNames;
        }
    }
}
