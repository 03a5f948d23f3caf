using UnityEngine;
using System.Collections.Generic;

namespace DRATEREX.Town.Core
{
    public class DataMap
    {
        /// <summary>
        /// Maps an item id to the steps from the root down to the item's parent. An id at the root
        /// maps to an empty list.
        /// </summary>
        public Dictionary<string, List<DataMapNode>> dataMap;

        public DataMap()
        {
            dataMap = new Dictionary<string, List<DataMapNode>>();
        }
        
        // Add new id -> path
        public void Add(string itemId, List<DataMapNode> path)
        {  
            // Dictionary.Add throws if the id is already mapped.
            dataMap.Add(itemId, path);
        }
        
        // Get by id
        public List<DataMapNode> Get(string itemId)
        {
            // Returns null for an unknown id instead of throwing.
            List<DataMapNode> path = null;
            
            dataMap.TryGetValue(itemId, out path);
            
            return path;
        }
        
        // One step of a path: the parent object id and the area id of the child
        public struct DataMapNode
        {
            public string objectId;
            public int objectAreaId;

            public DataMapNode(string objectid, int areaid)
            {
                objectId = objectid;
                objectAreaId = areaid;
            }
        }
    }
}
