/*
 * Produces random ids. GenerateID builds 8 characters from 26 letters and 10 digits.
 * GenerateUniqueID puts the current game's number in front and retries until the id is not among
 * those already used. The used list is seeded once from this game's saved item data, then grows
 * with every id handed out.
 */
using System.Collections.Generic;
using UnityEngine;

using Random = UnityEngine.Random;

namespace DRATEREX.Town.Core
{
    public class UniqueIDGenerator
    {
        private static List<string> usedIds = new List<string>();

        private static bool initialized = false;

        /// <summary>
        /// Read once, when the class is first used.
        /// </summary>
        private static int gameId = (int)LinkerGameGlobalManager.GameName;

        private static string[] chars = new string[]
        {
            "A","B","C","D","E","F","G","H","I","J","K","L","M",
            "N","O","P","Q","R","S","T","U","V","W","X","Y","Z",
            "0","1","2","3","4","5","6","7","8","9"
        };

        public static string GenerateUniqueID()
        {
            if (!initialized)
            {
                var data = SaveDataManager.LoadData(true);
                Initialize(data);
            }

            string generatedId = string.Empty;
            do
            {
                // The number is joined as text; for example, game number 2 and "K7Q0ZP3M" give
                // "2K7Q0ZP3M".
                generatedId = gameId + GenerateID();
            } while (usedIds.Contains(generatedId));

            usedIds.Add(generatedId);
            return generatedId;
        }

        public static string GenerateID()
        {
            string randomString = string.Empty;
            for (int i = 0; i < 8; i++)
            {
                var index = Random.Range(0, chars.Length);
                randomString += chars[index];          
            }

            return randomString;
        }

        public static void Initialize(SaveDatabase db)
        {
            var gameData = db.GetGameItemData(gameId);
            // Replaces any ids gathered so far with the saved keys.
            usedIds = new List<string>(gameData.Keys);
            initialized = true;
        }
    }
}
