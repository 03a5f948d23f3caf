/*
 * Walks a HierarchyData tree depth-first. For each node with a normal id, it records the list of
 * steps from the root to that node, where each step holds the parent's id and the int paired with
 * the child. The map is kept in a static field that each call to GetDataMapFromHierarchy replaces,
 * so two walks must not run at the same time.
 */
using UnityEngine;
using System.Collections.Generic;

namespace DRATEREX.Town.Core
{
    public class DefaultDataMapper : MonoBehaviour
    {
        static DataMap dataMap;

        //
        // Start a dfs to map item id -> path
        //
        public static DataMap GetDataMapFromHierarchy(HierarchyData hierarchy)
        {
             dataMap = new DataMap();
             
             // The root starts with an empty path; the 0 paired with it is never read by
             // TraceDown.
             TraceDown(new List<DataMap.DataMapNode>(), new KeyValuePair<HierarchyData, int>(hierarchy, 0 ));
             
             return dataMap;
        }

        private static void TraceDown(List<DataMap.DataMapNode> path, KeyValuePair<HierarchyData, int> node)
        {
             // (1) Map own id to the current path
             if (SaveDataHelper.IsNormalID(node.Key.dataId))
             {
                  // DataMap.Add throws on an id that is already present, so each normal id must
                  // appear only once in the tree.
                  dataMap.Add(node.Key.dataId, path);
             }
             
             // (2) Iterate all children with throw itself into next path
             if (node.Key.children != null && node.Key.children.Count > 0)
             {
                  foreach (var child in node.Key.children)
                  {
                       // Copied so siblings don't share one list. For example, root R with child A
                       // paired with 2 gives A the path [(R, 2)].
                       var nextPath = new List<DataMap.DataMapNode>(path);
                       nextPath.Add(new DataMap.DataMapNode(node.Key.dataId, child.Value));
                       
                       TraceDown(nextPath, child);
                  }
             }
        }
    }
}
