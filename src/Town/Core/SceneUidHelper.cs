/*
 * Routes uid requests to the SceneUidContainer whose SceneID matches the given scene, and caches
 * each container it finds. GetUid, ReturnUid, IsUidValid and CleanUpUids all forward to that
 * container.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using EasyEditor;

using Object = UnityEngine.Object;

/// Namespace
namespace DRATEREX.Town.Core
{
    public class SceneUidHelper : MonoBehaviour
    {
   
        [SerializeField]
        private List<SceneUidContainer> uidContainers;

        /// <summary>
        /// Filled lazily from uidContainers. Only containers that are found get cached, so an
        /// unmatched scene is searched again on each call.
        /// </summary>
        private Dictionary<int, SceneUidContainer> uidContainersLookUp = new Dictionary<int, SceneUidContainer>();


        public string GetUid(int sceneId)
        {
            return GetUidContainer(sceneId).GetUid();
        }
        public void ReturnUid(int sceneId, string uid)
        {
            GetUidContainer(sceneId).ReturnUid(uid);
        }
        public bool IsUidValid(int sceneId, string uid)
        {
            return GetUidContainer(sceneId).HasUid(uid);
        }
        public void CleanUpUids(int sceneId, List<string> uidsInUse)
        {
            GetUidContainer(sceneId).CleanUpUids(uidsInUse);
        }

        private SceneUidContainer GetUidContainer(int sceneId)
        {
            SceneUidContainer uidContainer;
            if (!uidContainersLookUp.TryGetValue(sceneId, out uidContainer))
            {
                uidContainer = uidContainers.Find(container => container.SceneID == sceneId);
                if (uidContainer != null)
                {
                    uidContainersLookUp.Add(sceneId, uidContainer);
                }
            }

            // null when no container in the list has this scene id.
            return uidContainer;
        }

        public void TryAddDoorFlag(string uid, int currentSceneID, int targetSceneID, string name = "")
        {            
            GetUidContainer(currentSceneID).TryAddDoorFlag(uid, targetSceneID, name);
        }
        public bool TryGetDoorAreaUID(int currentSceneID, int targetSceneID, out string uid)
        {            
            // Looks in the target scene's container for the entry whose target is the current
            // scene, which is the door area in the destination that leads back here.
            return GetUidContainer(targetSceneID).TryGetDoorAreaUID(currentSceneID, out uid);
        }
    }
}
