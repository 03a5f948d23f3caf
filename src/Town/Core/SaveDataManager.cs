using System.IO;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Reads and writes the save database, a file that all games of the town share in the
    /// persistent data folder. A new player starts from the default data in Resources; older save
    /// text is migrated before it is read.
    /// </summary>
    public static class SaveDataManager
    {
        private const string SaveFolder = "SaveData";
        private const string SaveFileName = "TownSaveData.json";
        private const string DefaultFileName = "DefaultSaveData.json";
        private const string DefaultDataResource = "SaveData/DefaultSaveData";

        private static SaveDatabase database;
        private static string databaseFile;

        private static string SavePath {
            get { return Path.Combine(Application.persistentDataPath, SaveFolder, SaveFileName); }
        }

        private static string DefaultSavePath {
            get { return Path.Combine(Application.persistentDataPath, SaveFolder, DefaultFileName); }
        }

        /// <summary>
        /// The database, read from the file once per data folder, or again when forced.
        /// </summary>
        public static SaveDatabase LoadData(bool forceReload = false)
        {
            if (database == null || forceReload || databaseFile != SavePath) {
                databaseFile = SavePath;
                database = ReadFile(SavePath) ?? LoadDefaultData();
            }
            return database;
        }

        public static void SaveData(SaveDatabase data)
        {
            data.LastModifier = LinkerGameGlobalManager.GameName.ToString();
            DataStorage.StoreObjectToFile(data, SavePath);
            database = data;
            databaseFile = SavePath;
        }

        /// <summary>
        /// A fresh copy of the data a new player starts from.
        /// </summary>
        public static SaveDatabase LoadDefaultData()
        {
            SaveDatabase defaults = ReadFile(DefaultSavePath);
            if (defaults == null) {
                TextAsset shipped = Resources.Load<TextAsset>(DefaultDataResource);
                defaults = shipped != null ? Parse(shipped.text) : null;
            }
            return defaults ?? new SaveDatabase();
        }

        public static void SaveDefaultData(SaveDatabase data)
        {
            DataStorage.StoreObjectToFile(data, DefaultSavePath);
        }

        /// <summary>
        /// Deletes the player's save file; the next load starts from the defaults.
        /// </summary>
        public static void DeleteData()
        {
            DataStorage.DeleteFile(SavePath);
            database = null;
        }

        /// <summary>
        /// True when another game of the town wrote the save file after this one.
        /// </summary>
        public static bool IsDataModifiedOutside()
        {
            SaveDatabase stored = ReadFile(SavePath);
            return stored != null && stored.LastModifier != LinkerGameGlobalManager.GameName.ToString();
        }

        /// <summary>
        /// Marks the current data as this game's and writes it.
        /// </summary>
        public static void SaveDataModifier()
        {
            SaveData(LoadData());
        }

        private static SaveDatabase ReadFile(string path)
        {
            return File.Exists(path) ? Parse(File.ReadAllText(path)) : null;
        }

        private static SaveDatabase Parse(string text)
        {
            object loaded;
            string migrated = SaveDataParseManager.TryParseSaveData(text);
            return DataStorage.LoadObjectFromString(migrated, typeof(SaveDatabase), out loaded) ? loaded as SaveDatabase : null;
        }
    }
}
