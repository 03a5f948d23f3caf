using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Builds a scene from the save database: it initializes the scene's own objects, then puts
    /// every saved item back into the area that held it (from the defaults for a scene never
    /// saved), fills the animal dock, brings in the animals that came through a door and returns
    /// the items that were taken out of this scene to where they belong.
    /// </summary>
    public class SceneBuilder : MonoBehaviour
    {
        [SerializeField]
        private AnimalDock animalDock;

        private SaveDatabase defaults;
        private int locationId;

        /// <summary>
        /// The data a new player starts from, read when first needed.
        /// </summary>
        private SaveDatabase Defaults {
            get { return defaults ?? (defaults = SaveDataManager.LoadDefaultData()); }
        }

        /// <summary>
        /// Initializes the scene's initializers and the static objects that no area holds.
        /// </summary>
        public void Initialize()
        {
            locationId = LocationTypeHelper.GetCurrentLocationId();

            foreach (ObjectInitializer initializer in FindObjectsOfType<ObjectInitializer>()) {
                initializer.Initialize();
            }

            HashSet<SaveableObject> held = new HashSet<SaveableObject>(FindObjectsOfType<ActionAreaAttach>().SelectMany(area => area.PossessedObjects));
            foreach (SaveableObjectStatic staticObject in FindObjectsOfType<SaveableObjectStatic>()) {
                if (!(staticObject is LocalSceneManager) && staticObject != animalDock && !held.Contains(staticObject)) {
                    staticObject.Initialize();
                }
            }
        }

        public void SetUpSceneFromDataBase(SaveDatabase database)
        {
            HierarchyData sceneHierarchy = database.GetSceneHierarchy(locationId);
            if (sceneHierarchy != null) {
                Build(sceneHierarchy, LocalSceneManager.Instance, database.ItemData);
            } else {
                Build(Defaults.GetSceneHierarchy(locationId), LocalSceneManager.Instance, Defaults.ItemData);
            }

            if (animalDock != null) {
                if (database.DockHierarchy != null) {
                    Build(database.DockHierarchy, animalDock, database.ItemData);
                } else {
                    Build(Defaults.DockHierarchy, animalDock, Defaults.ItemData);
                }
            }

            BringInPortalAnimals(database);
            ReturnOrphans(database);
        }

        /// <summary>
        /// Puts an item taken out of its home scene back where the defaults place it.
        /// </summary>
        public void ReturnOrphanToParent(ItemDraggable orphan, bool useTween)
        {
            SaveableObject parent = LocalSceneManager.Instance;
            int areaIndex = 0;

            HierarchyData home = Defaults.GetSceneHierarchy(locationId);
            List<DataMap.DataMapNode> path = home != null ? DefaultDataMapper.GetDataMapFromHierarchy(home).Get(orphan.UniqueDataID) : null;
            if (path != null && path.Count > 0) {
                DataMap.DataMapNode last = path[path.Count - 1];
                SaveableObject found = FindSaveable(last.objectId);
                if (found != null) {
                    parent = found;
                    areaIndex = last.objectAreaId;
                }
            }

            SaveData defaultData;
            Vector2? position = null;
            if (Defaults.ItemData.TryGetValue(orphan.UniqueDataID, out defaultData) && defaultData is ItemSaveData) {
                position = ((ItemSaveData)defaultData).Position.position;
            }

            orphan.ToggleObject(ObjectState.Active, true);
            ActionAreaAttach area = AreaAt(parent, areaIndex);
            if (area == null) {
                return;
            }
            if (useTween) {
                area.TriggerAction(orphan, true, position);
            } else {
                area.ForceTriggerAction(orphan, position);
            }
            LocalSceneManager.Instance.NotifyCancelledOrphanItem(orphan);
        }

        private void Build(HierarchyData node, SaveableObject parent, Dictionary<string, SaveData> data)
        {
            if (node == null || node.children == null || parent == null) {
                return;
            }

            foreach (KeyValuePair<HierarchyData, int> child in node.children) {
                SaveableObject built;
                if (SaveDataHelper.IsNormalID(child.Key.dataId)) {
                    built = SpawnItem(child.Key.dataId, data);
                    if (built != null) {
                        Attach((ItemDraggable)built, parent, child.Value);
                    }
                } else {
                    built = FindSaveable(child.Key.dataId);
                    SaveData saved;
                    if (built != null && data.TryGetValue(child.Key.dataId, out saved)) {
                        built.ApplySaveData(saved);
                    }
                }
                Build(child.Key, built, data);
            }
        }

        private ItemDraggable SpawnItem(string uniqueId, Dictionary<string, SaveData> data)
        {
            SaveData saved;
            if (!data.TryGetValue(uniqueId, out saved) || !(saved is ItemSaveData)) {
                return null;
            }
            return SpawnItem((ItemSaveData)saved);
        }

        private ItemDraggable SpawnItem(ItemSaveData saved)
        {
            ItemDraggable item = ItemDraggablePoolManager.Instance.GetItem(saved.ItemId);
            if (item == null) {
                return null;
            }
            item.Initialize();
            item.ApplySaveData(saved);
            item.ToggleObject(ObjectState.Active, true);
            return item;
        }

        private void Attach(ItemDraggable item, SaveableObject parent, int areaIndex)
        {
            ActionAreaAttach area = AreaAt(parent, areaIndex);
            if (area != null) {
                area.ForceTriggerAction(item, item.transform.position);
            }
        }

        private static ActionAreaAttach AreaAt(SaveableObject parent, int areaIndex)
        {
            List<ActionAreaAttach> areas = parent.GetSaveableAreas();
            if (areas.Count == 0) {
                return null;
            }
            return areas[Mathf.Clamp(areaIndex, 0, areas.Count - 1)];
        }

        /// <summary>
        /// Moves each animal sent here through a door, with what it holds, from the scene it left
        /// to the floor in front of the doorway of the door it arrives at.
        /// </summary>
        private void BringInPortalAnimals(SaveDatabase database)
        {
            foreach (ActionAreaDoorPortal.PortalData portal in database.PortalData.Where(p => p.targetSceneId == locationId).ToList()) {
                database.PortalData.Remove(portal);

                HierarchyData animalHierarchy = null;
                foreach (HierarchyData scene in database.SceneHierarchies.Values) {
                    animalHierarchy = HierarchyHelper.GetHierarchyFromId(scene, portal.targetAnimalId);
                    if (animalHierarchy != null) {
                        // Only the place is cut from the scene it left: the animal's data, and that
                        // of what it holds, stay for its arrival.
                        Dictionary<string, SaveData> noData = new Dictionary<string, SaveData>();
                        HierarchyHelper.RemoveItemFromHierarchy(scene, portal.targetAnimalId, ref noData, true);
                        break;
                    }
                }

                ItemDraggable animal = SpawnItem(portal.targetAnimalId, database.ItemData);
                if (animal == null) {
                    continue;
                }

                SaveableObject door = string.IsNullOrEmpty(portal.targetSceneAreaID) ? null : FindSaveable(portal.targetSceneAreaID);
                ActionAreaAttach floor = door != null ? FindObjectsOfType<ActionAreaAttach>().FirstOrDefault(area => area.PossessedObjects.Contains(door)) : null;
                if (floor == null) {
                    floor = AreaAt(LocalSceneManager.Instance, 0);
                }
                ActionAreaAttach doorway = door != null ? AreaAt(door, 0) : null;
                // A doorway's depth in front of it, so that a touch on the animal does not send it back.
                Vector2 arrival = doorway != null ? (Vector2)doorway.AreaCollider.bounds.center + Vector2.down * doorway.AreaCollider.bounds.size.y : (Vector2)animal.transform.position;
                if (floor != null) {
                    floor.ForceTriggerAction(animal, arrival);
                }
                Build(animalHierarchy, animal, database.ItemData);
            }
        }

        private void ReturnOrphans(SaveDatabase database)
        {
            foreach (SaveData orphanData in database.OrphanData.Where(o => o.DefaultLocationId == locationId).ToList()) {
                database.OrphanData.Remove(orphanData);
                ItemSaveData itemData = orphanData as ItemSaveData;
                ItemDraggable orphan = itemData != null ? SpawnItem(itemData) : null;
                if (orphan != null) {
                    ReturnOrphanToParent(orphan, false);
                }
            }
        }

        private SaveableObject FindSaveable(string uniqueId)
        {
            SaveableObject found = FindObjectsOfType<SaveableObjectStatic>().FirstOrDefault(o => o.UniqueDataID == uniqueId);
            if (found == null && LocalSceneManager.Instance.ActiveItems != null) {
                found = LocalSceneManager.Instance.ActiveItems.FirstOrDefault(item => item != null && item.UniqueDataID == uniqueId);
            }
            return found;
        }
    }
}
