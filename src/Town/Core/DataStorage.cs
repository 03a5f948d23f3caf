/*
 * Saves objects to JSON files and loads them back through one shared FullSerializer instance, and
 * deletes files or folders. Saving serializes the object by its runtime type, creates missing
 * folders and writes pretty-printed JSON. Loading reads or takes text, parses it into fsData, then
 * deserializes it into the requested type. Read, parse, write and delete failures are caught and
 * logged rather than thrown, and loaders report failure as a false result.
 */
using System;
using System.IO;
using FullSerializer;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class DataStorage 
    {
        /// <summary>
        /// Static and shared by every call, so all saves and loads go through the same serializer.
        /// </summary>
        private static readonly fsSerializer _serializer = new fsSerializer();
        /// <summary>
        /// Base folder for save data, read once when the class is first used; subclasses can build
        /// paths from it.
        /// </summary>
        protected static string _saveDataLocation = Application.persistentDataPath;

        public static void StoreObjectToFile(object objToStore, string storageLocation)
        {
            fsData data;
            // AssertSuccessWithoutWarnings throws on a failure or any warning. It sits outside the
            // try, so that exception reaches the caller instead of being logged.
            _serializer.TrySerialize(objToStore.GetType(), objToStore, out data).AssertSuccessWithoutWarnings();
            try
            {
                // Creates any missing parent folders and does nothing if they already exist.
                Directory.CreateDirectory(Path.GetDirectoryName(storageLocation));
                File.WriteAllText(storageLocation, fsJsonPrinter.PrettyJson(data));
            }
            catch (Exception e)
            {
                Debug.Log("Problem during saving, current process not saved.\n" + e);
            }
        }

        public static bool LoadObjectFromFile(string storageLocation, Type objectType, out object objData)
        {
            objData = null;

            // Yields null when reading or parsing fails; that null is still passed on, and the
            // deserialize step decides the returned bool.
            var data = LoadJSONDataFromFile(storageLocation);
            return LoadObjectFromJSONData(data, objectType, out objData);
        }

        public static bool LoadObjectFromString(string json, Type objectType, out object objData)
        {
            objData = null;
   
            var data = LoadJSONDataFromString(json);
            return LoadObjectFromJSONData(data, objectType, out objData);
        }

        static fsData LoadJSONDataFromFile(string storageLocation)
        {
            fsData data = null;

            try
            {
                string serializedContent = File.ReadAllText(storageLocation);
                data = fsJsonParser.Parse(serializedContent);
            }
            catch (Exception e)
            {
                Debug.LogWarning("Failed loading JSON data: " + e);
            }

            return data;
        }
   
        public static fsData LoadJSONDataFromString(string jsonString)
        {
            fsData data = null;
   
            try
            {
                data = fsJsonParser.Parse(jsonString);
            }
            catch (Exception e)
            {
                Debug.LogWarning("Failed loading JSON data: " + e);
            }
   
            return data;
        }

        public static bool LoadObjectFromJSONData(fsData jsonData, Type objectType, out object returnedObject)
        {
            var success = true;
            returnedObject = null;
   
            try
            {
                // A failed result or a warning makes this throw, which the catch turns into a
                // false return.
                _serializer.TryDeserialize(jsonData, objectType, ref returnedObject).AssertSuccessWithoutWarnings();
            }
            catch (Exception e)
            {
                Debug.LogWarning("File loading error: " + e);
                success = false;
            }
   
            return success;
        }

        public static void DeleteFile(string storageLocation)
        {
            try
            {
                // File.Delete does not throw for a missing file, so only other problems, such as a
                // missing folder, reach the catch.
                File.Delete(storageLocation);
            }
            catch (Exception e)
            {
                Debug.LogWarning("Failed to delete file at : " + storageLocation + "\n" + e);
            }
        }

        public static void DeleteFolder(string storageLocation)
        {
            try
            {
                // Deletes recursively with all contents; a missing folder throws and is only
                // logged.
                Directory.Delete(storageLocation, true);
            }
            catch (Exception e)
            {
                Debug.LogWarning("Failed to delete directory at : " + storageLocation + "\n" + e);
            }
        }
    }
}
