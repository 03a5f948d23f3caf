/*
 * Keeps, for one scene, the ids handed out to static objects there, plus a table linking some of
 * those ids to door areas that lead to other scenes. Ids are drawn randomly until one is unused in
 * this container. Removing an id also drops its door entries. The door table lets a lookup by
 * target scene find the area id registered for that door.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using EasyEditor;

using Object = UnityEngine.Object;

/// Namespace
namespace DRATEREX.Town.Core
{
    // Data storage for area id of scenes
    [Serializable]
    public struct DoorAreaID
    {
        /// <summary>
        /// A label only; lookups use UID and TargetSceneID.
        /// </summary>
        public string Name;
        public string UID;
        public int TargetSceneID;

        public DoorAreaID(string name, string uid, int sceneID)
        {
            Name = name;
            UID = uid;
            TargetSceneID = sceneID;
        }
    }
    public class SceneUidContainer : MonoBehaviour
    {
        [ReadOnly]
        [SerializeField]
        private int sceneId;
        [ReadOnly]
        [SerializeField]
        private List<string> uids;

        /*
         * Track area uid so that animal can get to scene doors after changing scene
         */
        [ReadOnly]
        [SerializeField]
        private List<DoorAreaID> doorAreaIDs;

        

        public int SceneID { get => sceneId; set => sceneId = value; }

        public string GetUid()
        {
            string uid;
            // Draws again on a collision; uniqueness is checked only against this container's
            // list.
            do
            {
                uid = SaveDataHelper.CreateStaticID(UniqueIDGenerator.GenerateID());
            } while (HasUid(uid));

            uids.Add(uid);
            SaveEditorChanges();
            return uid;
        }
        public void ReturnUid(string uid)
        {
            uids.Remove(uid);
            SaveEditorChanges();
        }
        public bool HasUid(string uid)
        {
            return uids.Contains(uid);
        }

        public void CleanUpUids(List<string> uidsInUse)
        {
            // Walking backwards lets RemoveAt run without skipping the next entry. For example,
            // ids [a, b, c] with only b in use remove c and then a.
            for (int i = uids.Count - 1; i >= 0; i--)
            {
                if (!uidsInUse.Contains(uids[i]))
                {
                    Debug.LogWarning("Removing uid from " + sceneId + " container. Uid: " + uids[i]);
                    TryCleanIdFromDoorList(uids[i]);
                    uids.RemoveAt(i);
                    SaveEditorChanges();
                }
            }
        }

        private void SaveEditorChanges()
        {
        }

        private void TryCleanIdFromDoorList(string uid)
        {
            for (int i = 0; i < doorAreaIDs.Count; i++)
            {
                if (doorAreaIDs[i].UID == uid)
                {
                    doorAreaIDs.RemoveAt(i);
                    // Stepping back re-checks the entry that moved into index i, so consecutive
                    // matches are all removed.
                    i--; // Adjust index if we have removed
                }
            }
        }
        public void TryAddDoorFlag(string uid, int targetSceneID, string name)
        {            
            // Ids this container never issued are only logged and otherwise ignored.
            if (uids.Contains(uid))
            {
                // Remove any other entry first, since we only allow an uid to be drawn in one door area
                TryCleanIdFromDoorList(uid);
                doorAreaIDs.Add(new DoorAreaID(name, uid, targetSceneID));
                SaveEditorChanges();
                Debug.Log("SceneUidContainer(" + gameObject.name + "): add uid " + uid + " into doorAreaIDs");
                return;
            }
            Debug.Log("SceneUidContainer(" + gameObject.name + "): does not contain uid " + uid);
        }
        public bool TryGetDoorAreaUID(int targetSceneID, out string uid)
        {
            uid = string.Empty;
            // Returns the first entry for the target scene; later entries for that scene are never
            // reached. A false result leaves uid empty.
            for (int i = 0; i < doorAreaIDs.Count; i++)
            {
                if (doorAreaIDs[i].TargetSceneID == targetSceneID)
                {
                    uid = doorAreaIDs[i].UID;
                    break;
                }
            }
            return uid != string.Empty;
        }
    }
}
