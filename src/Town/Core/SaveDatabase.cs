using System;
using System.Collections.Generic;
using System.Linq;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Everything the town games keep: each scene's tree of objects, the animal dock's, the saved
    /// data of every object in them by id, the items taken out of their home scene (orphans) and
    /// the animals on their way through a door.
    /// </summary>
    [Serializable]
    public class SaveDatabase
    {
        public TownSeason CurrentSeason;

        /// <summary>
        /// The game that wrote this data last.
        /// </summary>
        public string LastModifier = string.Empty;

        public Dictionary<string, HierarchyData> SceneHierarchies = new Dictionary<string, HierarchyData>();
        public HierarchyData DockHierarchy;
        public Dictionary<string, SaveData> ItemData = new Dictionary<string, SaveData>();
        public List<SaveData> OrphanData = new List<SaveData>();
        public List<ActionAreaDoorPortal.PortalData> PortalData = new List<ActionAreaDoorPortal.PortalData>();

        public HierarchyData GetSceneHierarchy(int locationId)
        {
            HierarchyData hierarchy;
            SceneHierarchies.TryGetValue(locationId.ToString(), out hierarchy);
            return hierarchy;
        }

        public void SaveScene(HierarchyData hierarchy, List<SaveData> data)
        {
            SceneHierarchies[hierarchy.dataId] = hierarchy;
            AddItemData(data);
        }

        public void SaveDock(HierarchyData hierarchy, List<SaveData> data)
        {
            DockHierarchy = hierarchy;
            AddItemData(data);
        }

        public void ClearDockData()
        {
            DockHierarchy = null;
        }

        public void RemoveDataOfScene(int locationId)
        {
            HierarchyData hierarchy = GetSceneHierarchy(locationId);
            RemoveItemData(hierarchy);
            SceneHierarchies.Remove(locationId.ToString());
        }

        /// <summary>
        /// Keeps one entry per orphan: a newer save of the same item replaces the older.
        /// </summary>
        public void AddOrphinData(SaveData data)
        {
            OrphanData.RemoveAll(orphan => orphan.UniqueId == data.UniqueId);
            OrphanData.Add(data);
        }

        public void AddPortalData(List<ActionAreaDoorPortal.PortalData> portals)
        {
            foreach (ActionAreaDoorPortal.PortalData portal in portals) {
                ActionAreaDoorPortal.PortalData saved = portal;
                if (saved.targetAnimal != null) {
                    saved.targetAnimalId = saved.targetAnimal.UniqueDataID;
                }
                PortalData.RemoveAll(old => old.targetAnimalId == saved.targetAnimalId);
                PortalData.Add(saved);
            }
        }

        /// <summary>
        /// The saved objects whose home is in the given game, by id.
        /// </summary>
        public Dictionary<string, SaveData> GetGameItemData(int gameId)
        {
            return ItemData.Where(pair => LocationTypeHelper.GetGameId(pair.Value.DefaultLocationId) == gameId)
                .ToDictionary(pair => pair.Key, pair => pair.Value);
        }

        private void AddItemData(List<SaveData> data)
        {
            foreach (SaveData item in data) {
                ItemData[item.UniqueId] = item;
            }
        }

        private void RemoveItemData(HierarchyData hierarchy)
        {
            if (hierarchy == null) {
                return;
            }
            ItemData.Remove(hierarchy.dataId);
            if (hierarchy.children != null) {
                foreach (HierarchyData child in hierarchy.children.Keys) {
                    RemoveItemData(child);
                }
            }
        }
    }
}
