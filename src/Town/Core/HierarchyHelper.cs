/*
 * Turns a scene's tree of saveable objects into a tree of HierarchyData nodes plus a flat list of
 * save records, and edits such trees afterwards. SaveHierarchy recurses through each object's
 * saveable areas and maps every child node to the index of the area that holds it. The loading
 * helpers collect, find, replace or drop nodes by dataId, each recursing depth-first through the
 * children dictionaries. The editing methods rebuild a parent's children by removing and re-adding
 * each key, so callers must keep the node they return.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Core {
    public static class HierarchyHelper
    {

        /// <summary>
        /// Shared by the recursion of RemoveDuplicateItemFromHierarchy to remember whether the
        /// first node with the target id has been seen; only the top-level call resets it.
        /// </summary>
        private static bool foundFirstItem = false;

        #region Saving

        /// <summary>
        /// Static objects add a record only when marked for saving, dynamic ones always, yet every
        /// object gets a node, so unsaved objects keep their place in the tree. Example: area 0
        /// owns A and B and area 1 owns C, so children maps A to 0, B to 0 and C to 1, and records
        /// are appended in pre-order.
        /// </summary>
        public static HierarchyData SaveHierarchy(SaveableObject root, ref List<SaveData> saveableData) {
            if (root is SaveableObjectStatic) {
                SaveableObjectStatic staticSaveable = (SaveableObjectStatic)root;
                if (staticSaveable.MarkedForSaving()) {
                    saveableData.Add(staticSaveable.GetSaveData());
                }

            } else if (root is SaveableObjectDynamic) {
                SaveableObjectDynamic dynamicItem = (SaveableObjectDynamic)root;
                saveableData.Add(dynamicItem.GetSaveData());

            }

            HierarchyData hierarchy = root.GetHierarchyData();

            List<ActionAreaAttach> areaList = root.GetSaveableAreas();
            if (areaList != null) {
                // Children are replaced only when areas are reported; otherwise the node keeps
                // whatever GetHierarchyData gave it.
                hierarchy.children = new Dictionary<HierarchyData, int>();
                for (int i = 0; i < areaList.Count; i++) {
                    for(int j = 0; j < areaList[i].PossessedObjects.Count; j++) {
                        HierarchyData child = SaveHierarchy(areaList[i].PossessedObjects[j], ref saveableData);
                        hierarchy.children.Add(child, i);

                    }
                }
            }

            return hierarchy;

        }

        #endregion Saving

        #region Loading

        /// <summary>
        /// Copies the records of this node and all its descendants from dataCollection into
        /// hierarchyData, keyed by UniqueId. A node whose dataId is missing adds nothing, but its
        /// children are still visited. A repeated UniqueId overwrites the earlier record, except
        /// for AnimalSaveData, where the record collected first stays.
        /// </summary>
        public static void GetSaveDataFromHierarchy(HierarchyData hierarchy, Dictionary<string, SaveData> dataCollection, ref Dictionary<string, SaveData> hierarchyData) {


            if (hierarchy == null || dataCollection == null || hierarchyData == null) {
                return;
            }
            SaveData data = null;
            if (dataCollection.TryGetValue(hierarchy.dataId, out data)) {

                if (!hierarchyData.ContainsKey(data.UniqueId)) {
                    hierarchyData.Add(data.UniqueId, data);
                } else if(!(data is AnimalSaveData)) {
                    hierarchyData[data.UniqueId] = data;
                }
            }
            foreach (HierarchyData child in hierarchy.children.Keys) {
                GetSaveDataFromHierarchy(child, dataCollection, ref hierarchyData);
            }
        }

        /// <summary>
        /// Checks a node before its children and returns the first match in dictionary enumeration
        /// order, or null.
        /// </summary>
        public static HierarchyData GetHierarchyFromId(HierarchyData rootHierarchy, string itemId) {

            if (rootHierarchy == null)
                return null;

            if (rootHierarchy.dataId == itemId)
                return rootHierarchy;

            HierarchyData foundChildHierarchy;
            foreach (HierarchyData child in rootHierarchy.children.Keys) {
                foundChildHierarchy = GetHierarchyFromId(child, itemId);
                if (foundChildHierarchy != null) {
                    return foundChildHierarchy;
                }
            }

            return null;
        }

        /// <summary>
        /// A matching node is returned as newItemHierarchy, so its old subtree is not searched,
        /// while its siblings still are. Area indexes survive because each is read before its key
        /// is removed and re-added.
        /// </summary>
        public static HierarchyData UpdateItemFromHierarchy(HierarchyData hierarchy, string itemToUpdateID ,HierarchyData newItemHierarchy) {
            if (hierarchy != null) {
                if (hierarchy.dataId == itemToUpdateID) {
                    hierarchy = newItemHierarchy;
                } else {
                    // Keys are copied first because changing the dictionary while enumerating it
                    // would throw.
                    List<HierarchyData> children = new List<HierarchyData>(hierarchy.children.Keys);
                    foreach (HierarchyData child in children) {
                        int areaIndex = hierarchy.children[child];
                        hierarchy.children.Remove(child);
                        hierarchy.children.Add(UpdateItemFromHierarchy(child, itemToUpdateID, newItemHierarchy), areaIndex);
                    }
                }
            }
            return hierarchy;
        }

        /// <summary>
        /// Keeps the first node with the id and removes later ones found at the same level; when
        /// any is removed, deeper levels are not searched in this call. Example: root children X,
        /// Y, X: the second X is dropped and no grandchild is visited.
        /// </summary>
        public static HierarchyData RemoveDuplicateItemFromHierarchy(HierarchyData hierarchy, string itemToRemoveID, bool resetFoundItem = true) {
            List<HierarchyData> removeQueue = new List<HierarchyData>();
            if (resetFoundItem) {
                foundFirstItem = false;
            }

            if (hierarchy != null && hierarchy.children != null) {
                foreach (HierarchyData child in hierarchy.children.Keys) {
                    if (child.dataId == itemToRemoveID) {
                        if (foundFirstItem) {
                            removeQueue.Add(child);
                        } else {
                            foundFirstItem = true;
                        }
                    }
                }

                if (removeQueue.Count > 0) {
                    foreach (HierarchyData removeData in removeQueue) {
                        hierarchy.children.Remove(removeData);
                        Debug.LogError("Deleting hierarchy of duplicate child with id " + itemToRemoveID + ", note that this should not happen but is done to prevent breaking the game in case of duplicate objects in savedata.");
                    }

                } else {
                    List<HierarchyData> children = new List<HierarchyData>(hierarchy.children.Keys);
                    foreach (HierarchyData child in children) {
                        int areaIndex = hierarchy.children[child];
                        hierarchy.children.Remove(child);
                        hierarchy.children.Add(RemoveDuplicateItemFromHierarchy(child, itemToRemoveID, false), areaIndex);
                    }

                }
            }

            return hierarchy;
        }

        /// <summary>
        /// Removes the first matching child at the shallowest level that has a match, and drops its
        /// record. With removeChildren false, its children move up to this parent, all under area
        /// index 0. With true, the whole subtree and every descendant's record are dropped.
        /// </summary>
        public static HierarchyData RemoveItemFromHierarchy(HierarchyData hierarchy, string itemToRemoveID, ref Dictionary<string, SaveData> hierarchyItemData, bool removeChildren = false) {
            List<HierarchyData> queueChildren = null;
            HierarchyData queueRemoveHierarchy = null;
            if (hierarchy != null && hierarchy.children != null) {
                foreach (HierarchyData child in hierarchy.children.Keys) {
                    if (child.dataId == itemToRemoveID) {
                        if (!removeChildren) {
                            queueChildren = new List<HierarchyData>(child.children.Keys);
                        }
                        queueRemoveHierarchy = child;
                        break;
                    }
                }

                if (queueRemoveHierarchy != null) {
                    hierarchy.children.Remove(queueRemoveHierarchy);
                    hierarchyItemData.Remove(queueRemoveHierarchy.dataId);
                    if (!removeChildren) {
                        foreach (HierarchyData orphanChild in queueChildren) {
                            hierarchy.children.Add(orphanChild, 0);
                        }
                    } else {
                        RemoveChildItemData(queueRemoveHierarchy, ref hierarchyItemData);
                    }
                } else {

                    List<HierarchyData> children = new List<HierarchyData>(hierarchy.children.Keys);
                    foreach (HierarchyData child in children) {
                        int areaIndex = hierarchy.children[child];
                        hierarchy.children.Remove(child);
                        hierarchy.children.Add(RemoveItemFromHierarchy(child, itemToRemoveID, ref hierarchyItemData, removeChildren), areaIndex);
                    }
                }
            }

            return hierarchy;
        }

        /// <summary>
        /// Removes the record of this node and of every descendant.
        /// </summary>
        private static void RemoveChildItemData(HierarchyData hierarchy, ref Dictionary<string, SaveData> hierarchyItemData) {
            hierarchyItemData.Remove(hierarchy.dataId);
            foreach (HierarchyData child in hierarchy.children.Keys) {
                RemoveChildItemData(child, ref hierarchyItemData);
            }
        }

        #endregion Loading

    }
}
