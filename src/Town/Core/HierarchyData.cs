/*
 * Tree node naming a saveable object, with integer-valued children.
 */
using System.Collections.Generic;

namespace DRATEREX.Town.Core
{
    public class HierarchyData
    {
        public string dataId;
        /// <summary>
        /// Keys compare by reference, and the dictionary stays null until assigned.
        /// </summary>
        public Dictionary<HierarchyData, int> children;

        public HierarchyData()
        {

        }

        public HierarchyData(SaveableObject saveableObject, string overrideID = null)
        {
            // A null or empty overrideID falls back to UniqueDataID.
            dataId = !string.IsNullOrEmpty(overrideID) ? overrideID : saveableObject.UniqueDataID;
        }
    }
}
