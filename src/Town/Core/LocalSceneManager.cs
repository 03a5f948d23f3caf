/*
 * Acts as the root saveable object of one scene and coordinates its setup and saving. Initialize
 * prepares the camera, animal dock and front plan, and in play mode sound, UI and music. It then
 * lets the scene builder rebuild the scene from the save database. During play, other components
 * register active items, orphaned items and portal uses here. SaveSceneData writes that state
 * back: the scene tree through HierarchyHelper, the animal dock as its own tree, then orphans and
 * portal uses. Inspector-attributed methods expose editor actions for default data and unique ids.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using DPCommon;
using UnityEngine;
using EasyEditor;

namespace DRATEREX.Town.Core {
    public class LocalSceneManager : SaveableObjectStatic {
        #region Fields and properties

        private static LocalSceneManager _instance;

        /// <summary>
        /// SaveSceneData does not read this flag; callers check SandBoxMode before saving.
        /// </summary>
        [Inspector(group = LocalSceneManagerInspectorGroups.SaveData)]
        [Message(text = "Toggle on to prevent any data being saved during playsession.")]
        [SerializeField]
        private bool sandboxMode;

        /// <summary>
        /// Every item registered through NotifyItemActivated, without duplicates; CleanDynamicItems
        /// returns the draggable ones to the pool.
        /// </summary>
        [Inspector(group = LocalSceneManagerInspectorGroups.Items)]
        [SerializeField, ReadOnly]
        private List<ItemBase> activeItems;

        /// <summary>
        /// Draggable items registered through NotifyOrphanItem; their records are saved as orphan
        /// data.
        /// </summary>
        [SerializeField, ReadOnly]
        private List<ItemDraggable> orphanItems;

        [Inspector(group = LocalSceneManagerInspectorGroups.OtherSettings)]
        [SerializeField]
        private DPPlane dragPlane;

        // References to the different scene areas
        [SerializeField]
        private AnimalDock animalDock;

        [SerializeField]
        private ItemDraggableFrontPlan frontPlan;

        [SerializeField]
        private SceneBuilder sceneBuilder;

        [SerializeField]
        private CameraController cameraController;

        [SerializeField]
        private SoundPlayer soundPlayer;

        /// <summary>
        /// Portal uses collected during play, at most one per target animal; written on save only
        /// when non-empty.
        /// </summary>
        private List<ActionAreaDoorPortal.PortalData> portalData;

        /// <summary>
        /// Set at the end of Initialize; SaveSceneData does nothing until then, so a save requested
        /// before setup finishes is ignored.
        /// </summary>
        private bool initialized;

        public Action OnSceneInitialized;
        public Action OnScenePreparingSave;

        /// <summary>
        /// Singleton instance.
        /// </summary>
        public static LocalSceneManager Instance {
            // Cached after the first lookup. FindObjectOfType returns null and an error is logged
            // when the scene has none, so callers check for null.
            get {
                if (_instance == null) {
                    _instance = FindInstance();
                }

                return _instance;
            }
        }

        /// <summary>
        /// Find the instance of the LocalSceneManager.
        /// </summary>
        private static LocalSceneManager FindInstance() {
            LocalSceneManager localSceneManager = FindObjectOfType<LocalSceneManager>();

            if (localSceneManager == null) {
                Debug.LogError("No LocalSceneManager found in scene!");
            }

            return localSceneManager;
        }

        public bool SandBoxMode {
            get {
                return sandboxMode;
            }
        }

        public List<ItemBase> ActiveItems {
            get {
                return activeItems;
            }
        }

        public SoundPlayer SoundPlayer {
            get {
                return soundPlayer;
            }
        }

        public CameraController CameraController {
            get {
                return cameraController;
            }
        }

        #endregion

        #region Initialization / destroying

        private void Awake() {
        }

        /// <summary>
        /// Clearing the delegates drops this object's references to subscribers when it is
        /// destroyed.
        /// </summary>
        private void OnDestroy() {
            OnSceneInitialized = null;
            OnScenePreparingSave = null;
        }

        private void MarkCurrentSceneDirty() {
        }

        /// <summary>
        /// Initialize the local scene/level (house/park/city).
        /// </summary>
        [Inspector(group = LocalSceneManagerInspectorGroups.GeneralActions)]
        public override void Initialize() {
            // Initialize assigns the singleton directly, replacing any instance cached earlier.
            _instance = this;

            activeItems = new List<ItemBase>();
            orphanItems = new List<ItemDraggable>();
            portalData = new List<ActionAreaDoorPortal.PortalData>();

            cameraController.Initialize();

            animalDock.Initialize();

            frontPlan.Initialize();

            if (Application.isPlaying) {
                if (soundPlayer != null) {
                    soundPlayer.Initialize();
                }

                MainUI.Instance.Show();
                AssertGlobalManagerPresent();
                AssertMusicPlayerPresent();
            }
            
            base.Initialize();
            SortOwnedAreas();

            // Saved data is loaded only after base initialization and area sorting, and only in
            // play mode; in edit mode no save data is read.
            if (Application.isPlaying) {
                sceneBuilder.Initialize();
                LoadLocalSaveData();
            }

            // Subscribers run before initialized is set, so a save they request from this callback
            // is ignored.
            if (OnSceneInitialized != null) {
                OnSceneInitialized();
            }
            initialized = true;
        }

        #endregion Initialization / destroying

        #region Override methods

        public override void ApplySaveData(SaveData data) {
            base.ApplySaveData(data);
        }
       
        public override SaveData GetSaveData() {
            return base.GetSaveData();
        }

        public override HierarchyData GetHierarchyData() {
            // The root node is identified by the current location id as a string.
            string sceneId = LocationTypeHelper.GetCurrentLocationId().ToString();
            return new HierarchyData(this, sceneId);
        }
        #endregion Override methods

        #region Saving

        /// <summary>
        /// Orphans go back to the pool and dragged items are released before the save hook runs. A
        /// freshly loaded database then receives the scene tree, dock, orphans and portal uses, and
        /// is written back in one SaveData call.
        /// </summary>
        public void SaveSceneData() {
            if (!initialized) {
                return;
            }

            CleanOrphanItems();
            frontPlan.ReleaseAllDraggedItemDraggables();

            if (OnScenePreparingSave != null) {
                OnScenePreparingSave();
            }

            SaveDatabase database = SaveDataManager.LoadData();
            SaveSceneDataToDatabase(database);
            SaveDockDataToDatabase(database);
            SaveOrphanDataToDatabase(database);
            SavePortalDataToDatabase(database);

            SaveDataManager.SaveData(database);
        }

        /// <summary>
        /// Writes the current scene into the default database rather than the player's.
        /// </summary>
        public void SaveDefaultData() {
            SaveDatabase database = SaveDataManager.LoadDefaultData();
            SaveSceneDefaultDataToDatabase(database);
            SaveDataManager.SaveDefaultData(database);
        }

        [Inspector(group = LocalSceneManagerInspectorGroups.SavingActions, rendererType = "ButtonRendererRed")]
        public void SaveDefaultDockData() {
            SaveDatabase database = SaveDataManager.LoadDefaultData();
            SaveDockDataToDatabase(database);
            SaveDataManager.SaveDefaultData(database);
        }

        private void SaveSceneDataToDatabase(SaveDatabase database) {

            // Earlier records of this location are removed first, so objects no longer in the
            // scene do not remain in the database.
            database.RemoveDataOfScene(LocationTypeHelper.GetCurrentLocationId());

            List<SaveData> data = new List<SaveData>();
            HierarchyData hierarchy = HierarchyHelper.SaveHierarchy(this, ref data);
            database.SaveScene(hierarchy, data);
        }

        private void SaveSceneDefaultDataToDatabase(SaveDatabase database) {

            database.RemoveDataOfScene(LocationTypeHelper.GetCurrentLocationId());

            List<SaveData> data = new List<SaveData>();
            HierarchyData hierarchy = HierarchyHelper.SaveHierarchy(this, ref data);

            foreach (SaveData saveData in data) {
                // Each record's default location becomes its current location, so the defaults
                // record where every object stood when they were written.
                saveData.DefaultLocationId = saveData.LocationId;
            }

            database.SaveScene(hierarchy, data);
        }

        private void SaveDockDataToDatabase(SaveDatabase database) {
            // Dock data is cleared and rebuilt from a tree rooted at the animal dock instead of
            // the scene.
            database.ClearDockData();

            List<SaveData> data = new List<SaveData>();
            HierarchyData hierarchy = HierarchyHelper.SaveHierarchy(animalDock, ref data);
            database.SaveDock(hierarchy, data);
        }

        private void SaveOrphanDataToDatabase(SaveDatabase database) {
            foreach (ItemDraggable orphan in orphanItems) {
                database.AddOrphinData(orphan.GetSaveData());
            }
        }

        private void SavePortalDataToDatabase(SaveDatabase database) {
            if (portalData.Count > 0) {
                database.AddPortalData(portalData);
            }
        }

        #endregion Saving

        #region Deleting

        [Inspector(group = LocalSceneManagerInspectorGroups.DeletingActions)]
        public void CleanDynamicItems() {
            // Only in play mode; activeItems keeps its entries after the items return to the pool.
            if (Application.isPlaying) {
                foreach (ItemBase item in activeItems) {
                    if (item is ItemDraggable) {
                        ItemDraggablePoolManager.Instance.ReturnItem((ItemDraggable)item);
                    }
                }
            }
        }

        #endregion Deleting

        #region Loading

        [Inspector(group = LocalSceneManagerInspectorGroups.LoadingActions)]
        public void LoadDefaultData() {
        }

        [Inspector(group = LocalSceneManagerInspectorGroups.LoadingActions)]
        private void LoadLocalSaveData() {
            SaveDatabase database = SaveDataManager.LoadData();
            sceneBuilder.SetUpSceneFromDataBase(database);
        }


        [Inspector(group = LocalSceneManagerInspectorGroups.DeletingActions)]
        public void DeleteLocalSaveData() {
        }

        #endregion

        #region Active items handling

        /// <summary>
        /// Notify the LocalSceneManager that an ItemBase has been activated.
        /// This should only happen on spawning.
        /// When an ItemBase is activated it is tracked in the list of ActiveItems so it can be saved.
        /// </summary>
        public void NotifyItemActivated(ItemBase item) {
            
            // Duplicates are ignored. In play mode, draggable items get this scene's drag plane
            // and main camera and are registered with the front plan.
            if (!activeItems.Contains(item)) {
                activeItems.Add(item);
                if (Application.isPlaying) {
                    if (item is ItemDraggable) {
                        ItemDraggable draggable = (ItemDraggable)item;
                        draggable.SetDragPlane(dragPlane);
                        draggable.SetDragCamera(cameraController.MainCamera);
                        frontPlan.RegisterItemDraggable(draggable);
                    }
                }
            }
        }

        public void NotifyOrphanItem(ItemDraggable orphan, bool returnimmidiately = false) {
            // When an immediate return is asked for and the orphan's default location is this
            // scene, the scene builder puts it back at once. Otherwise it is kept once in
            // orphanItems until saved or cancelled.
            if (returnimmidiately && orphan.DefaultLocationID == LocationTypeHelper.GetCurrentLocationId()) {
                sceneBuilder.ReturnOrphanToParent(orphan, true);
            } else {
                if (!orphanItems.Contains(orphan)) {
                    orphanItems.Add(orphan);
                }
            }
        }

        public void NotifyCancelledOrphanItem(ItemDraggable orphan) {
            if (orphanItems.Contains(orphan)) {
                orphanItems.Remove(orphan);
            }
        }

        private void CleanOrphanItems() {
            foreach (ItemBase orphan in orphanItems) {
                if (orphan is ItemDraggable) {
                    ItemDraggablePoolManager.Instance.ReturnItem((ItemDraggable)orphan);
                }
            }
        }

        public void NotifyAnimalTriggeredPortal(ActionAreaDoorPortal.PortalData portalData) {
            // List.Find yields the type's default value when nothing matches, so equality with
            // default means this animal has no recorded portal yet; the first use per target
            // animal is kept.
            ActionAreaDoorPortal.PortalData foundPortal = this.portalData.Find(pd => pd.targetAnimal == portalData.targetAnimal);
            if (foundPortal.Equals(default(ActionAreaDoorPortal.PortalData))) {
                this.portalData.Add(portalData);
            }
        }

        #endregion Active items handling

        #region Development methods

        #region Saveable object editing

        /// <summary>
        /// Checks the ids of the static saveable objects below this one, excluding itself, against
        /// the current location. Invalid ids and repeats are logged and left out. Example: ids A,
        /// B, A give the list A, B and one error for the second A. Only that list of valid, unique
        /// ids is passed to uidHelper.CleanUpUids.
        /// </summary>
        [Inspector(group = LocalSceneManagerInspectorGroups.GeneralActions)]
        public void CleanUpStaticUids() {

            // Get a list of all saveable dynamic objects in the scene/level.
            List<SaveableObjectStatic> staticObjectList = new List<SaveableObjectStatic>(GetComponentsInChildren<SaveableObjectStatic>());
            staticObjectList.Remove(this);

            List<string> uids = new List<string>();
            string uid = string.Empty;

            for (int i = 0; i <= staticObjectList.Count - 1; i++) {

                uid = staticObjectList[i].UniqueDataID;

                if (!uidHelper.IsUidValid(LocationTypeHelper.GetCurrentLocationId(), uid)) {
                    Debug.LogError(staticObjectList[i].gameObject.name + " has invalid unique id.");
                    continue;
                }

                if (uids.Contains(uid)) {
                    Debug.LogError("Id of " + staticObjectList[i].gameObject.name + " is not unique.");
                    continue;
                }

                uids.Add(uid);
            }

            uidHelper.CleanUpUids(LocationTypeHelper.GetCurrentLocationId(), uids);
        }

        #endregion Saveable object editing

        private void AssertGlobalManagerPresent() {
            // Reading Instance creates the global manager when none exists.
            if (LinkerGameGlobalManager.Instance == null) {
                Debug.Log("No global manager present...");
            }
        }

        private void AssertMusicPlayerPresent() {
            // The resource name is the game name followed by "MusicPlayer", for example
            // "MallMusicPlayer" for Games.Mall. An error is logged when the prefab or its
            // IMusicPlayer component is missing.
            string musicPlayerName = LinkerGameGlobalManager.GameName.ToString()+"MusicPlayer";
            GameObject prefab = ResourceManager.GetGameObject(musicPlayerName);
            if (prefab != null) {
                IMusicPlayer musicPlayer = prefab.GetComponent<IMusicPlayer>();
                if (musicPlayer != null) {
                    musicPlayer.Instantiate();
                    return;
                }
            }

            Debug.LogError("No MusicPlayer found inside Resources/"+musicPlayerName+" !");
        }

        #endregion Development methods

    }

    /// <summary>
    /// Group labels that the Inspector attributes above use to group fields and actions in the
    /// editor.
    /// </summary>
    public class LocalSceneManagerInspectorGroups {
        public const string Actions = "Actions";
        public const string Settings = "Settings";
        public const string Items = "Items";
        public const string Hierarchy = "Hierarchy";
        public const string SaveData = "Save data";
        public const string OtherSettings = "Other settings";

        public const string GeneralActions = "General";
        public const string SavingActions = "Saving";
        public const string LoadingActions = "Loading";
        public const string DeletingActions = "Delete";
    }
}
