/*
 * Base class for doors that lead to another scene. Tapping the door toggles it open or closed, and
 * tapping the doorway while it is open loads the target scene. An animal placed in an owned
 * door-portal area also triggers the scene change. Each of the three receivers gets a
 * SceneDoorReceiverHelper that switches its colliders, so only the touch areas that fit the
 * current state stay active. Subclasses supply the door visual and may clear canInteract to block
 * taps while it animates. Initialize must run in play mode, with all three receivers set, before
 * ToggleFunction or any toggle is used.
 */
using DPCommon;
using EasyEditor;
using UnityEngine;

/// Namespace
namespace DRATEREX.Town.Core
{
    public abstract class SceneDoorBase : SaveableObjectStatic
    {
        [ReadOnly]
        [SerializeField]
        private int targetSceneID;

        /// <summary>
        /// Holds the serialized start state, then the live state flipped by each door tap.
        /// </summary>
        [SerializeField]
        protected bool isOpen = false;

        [Inspector(group = "Door sounds")]
        [SerializeField]
        private string soundOpening;
        [SerializeField]
        private string soundClosing;

        [Inspector(group = "Door receivers")]
        [SerializeField]
        private DPRaycastReceiver receiverDoorOpen;
        [SerializeField]
        private DPRaycastReceiver receiverDoorClosed;
        [SerializeField]
        private DPRaycastReceiver receiverEntrance;

        [Inspector(group = "Extra colliders to disable when closed")]
        [SerializeField]
        private Collider2D[] extraColliders;

        private SceneDoorReceiverHelper helperDoorOpen;
        private SceneDoorReceiverHelper helperDoorClosed;
        private SceneDoorReceiverHelper helperEntrance;


        private int soundID = -1;
        /// <summary>
        /// Cleared by subclasses while the door visual animates; door and entrance taps are ignored
        /// until it is set again.
        /// </summary>
        protected bool canInteract = true;

        public int TargetSceneID { get => targetSceneID; set => targetSceneID = value; }

        public override void Initialize()
        {
            base.Initialize();
            if (Application.isPlaying)
            {
                // All three receivers are required. If any is missing, the door stays
                // uninitialized, with no helpers and no touch handlers.
                if (receiverEntrance == null || receiverDoorOpen == null || receiverDoorClosed == null)
                {
                    Debug.LogError(name + " is missing door receiver!");
                    return;
                }

                InitializeHelper(receiverDoorOpen, HandleDoorOnTouch, out helperDoorOpen);
                // The open and closed receivers share one handler, so a tap on either one toggles
                // the door.
                InitializeHelper(receiverDoorClosed, HandleDoorOnTouch, out helperDoorClosed);
                InitializeHelper(receiverEntrance, HandleEntranceOnTouch, out helperEntrance);

                // Applies the serialized start state without playing a sound.
                ToggleDoor(isOpen, false);
                InitializeDoorArea();
            }
        }

        public override void RefreshStaticID(bool forceOverwrite)
        {           
            base.RefreshStaticID(forceOverwrite);
            TryAddDoorAreaID();
        }

        /// <summary>
        /// With false, all receivers and extra colliders go off regardless of state; with true, the
        /// set matching isOpen is restored. Requires the helpers created by Initialize.
        /// </summary>
        public void ToggleFunction(bool on)
        {
            if (on)
            {
                ToggleHelpers(isOpen);
                ToggleExtraColliders(isOpen);
            }
            else
            {
                helperDoorOpen.DisableReceiver();
                helperDoorClosed.DisableReceiver();
                helperEntrance.DisableReceiver();
                ToggleExtraColliders(false);                    
            }
        }

        private void InitializeDoorArea()
        {           
            for (int i = 0; i < ownedAreas.Count; i++)
            {
                // Only door-portal areas are hooked, through their item-in-position event.
                if (ownedAreas[i] is ActionAreaDoorPortal)
                {                 
                    (ownedAreas[i] as ActionAreaAttach).OnItemInPosition += OnAnimalPositioned;
                }
            }
        }
        private void OnAnimalPositioned(ActionAreaAttach area, ItemDraggable item)
        {
            var portalData = new ActionAreaDoorPortal.PortalData();
            // Empty when no door area in the target scene is registered as leading back to the
            // current location.
            portalData.targetSceneAreaID = TryGetTargetSceneAreaID();
            portalData.targetAnimal = item as Animal;
            portalData.targetSceneId = TargetSceneID;

            // The notification is sent even if GoToScene then does nothing because a load is
            // already running.
            LocalSceneManager.Instance.NotifyAnimalTriggeredPortal(portalData);
            GoToScene();

        }
        [Inspector]
        public void TryAddDoorAreaID()
        {
        }
        private string TryGetTargetSceneAreaID()
        {
            string areaUid = string.Empty;
            // The return value is ignored; on a miss, the empty default is returned.
            uidHelper.TryGetDoorAreaUID(LocationTypeHelper.GetCurrentLocationId(), TargetSceneID, out areaUid);
            return areaUid;
        }

        private void InitializeHelper(DPRaycastReceiver receiver, DPRaycastReceiver.TouchHandler OnTouchHandler, out SceneDoorReceiverHelper helper)
        {
            helper = null;
            if (receiver != null)
            {
                // Unsubscribing first keeps a single subscription per receiver.
                receiver.OnTouchAndRelease -= OnTouchHandler;
                receiver.OnTouchAndRelease += OnTouchHandler;

                // Adds a new helper component on the receiver's object, which records that
                // object's colliders in Initialize.
                helper = receiver.gameObject.AddComponent<SceneDoorReceiverHelper>();
                helper.Initialize();
            }
        }

        private void GoToScene()
        {
            // Ignores repeated requests while a scene is loading, such as a second tap on the
            // entrance.
            if(TownLoader.IsLoading())
            {
                return;
            }
            TownLoader.LoadSceneWithId(TargetSceneID);
        }


        /* when player click the door, toggle door state */
        private void HandleDoorOnTouch(DPRaycastHit touch)
        {
            if(canInteract)
            {
                ToggleDoor();
            }
        }


        /* only when the door state open, and click the doorway, go to scene */
        private void HandleEntranceOnTouch(DPRaycastHit touch)
        {
            if(canInteract)
            {
                if (isOpen)
                {
                    GoToScene();
                }
            }
        }


        /* set the isOpen state => trigger the animation */
        private void ToggleDoor()
        {
            // The stored state is flipped first, so the visual, receivers, colliders and sound all
            // follow the new value.
            isOpen = !isOpen;
            ToggleDoor(isOpen);
        }

        private void ToggleDoor(bool on, bool playSound = true)
        {
            ToggleDoorVisual(on);
            ToggleHelpers(on);
            ToggleExtraColliders(on);
            if (playSound)
            {
                PlayDoorSound(on);
            }           
        }
        protected void ToggleHelpers(bool isOpen)
        {
            // When open, the door-open and entrance receivers are on and the closed receiver is
            // off. When closed, only the closed receiver is on, so the doorway cannot be tapped.
            if (isOpen)
            {
                helperDoorOpen.EnableReceiver();
                helperDoorClosed.DisableReceiver();
                helperEntrance.EnableReceiver();
            }
            else
            {
                helperDoorOpen.DisableReceiver();
                helperDoorClosed.EnableReceiver();
                helperEntrance.DisableReceiver();
            }
        }
        protected abstract void ToggleDoorVisual(bool on);

        private void PlayDoorSound(bool isOpen)
        {
            if(LocalSceneManager.Instance.SoundPlayer != null)
            {
                // The previous door sound is stopped before the next one plays, so rapid toggles
                // do not overlap; soundID is -1 before any sound has played.
                LocalSceneManager.Instance.SoundPlayer.Stop(soundID);
                soundID = LocalSceneManager.Instance.SoundPlayer.Play(isOpen ? soundOpening : soundClosing, transform);
            }      
        }

        private void ToggleExtraColliders(bool on)
        {
            // Null entries are skipped; these colliders are enabled only while the door is open.
            for (int i = 0; i < extraColliders.Length; i++)
            {
                if(extraColliders[i] != null)
                {
                    extraColliders[i].enabled = on;
                }
            }
        }

        #region Nested

        // =================================
        // Helper
        // =================================

        private class SceneDoorReceiverHelper : MonoBehaviour, IInitializeable
        {
            #region Interface API

            private System.Collections.Generic.List<Collider2D> receiverColliders;

            public void Initialize()
            {
                // Records the colliders on this object at initialization; colliders added later
                // are not switched.
                receiverColliders = new System.Collections.Generic.List<Collider2D>(GetComponents<Collider2D>());
            }

            #endregion Interface API


            #region API

            public void EnableReceiver()
            {
                ToggleReceiver(true);
            }

            public void DisableReceiver()
            {
                ToggleReceiver(false);
            }

            #endregion API

            private void ToggleReceiver(bool isEnabled)
            {
                for (int i = 0; i < receiverColliders.Count; i++)
                {
                    receiverColliders[i].enabled = isEnabled;
                }
            }
        }
        #endregion Nested
    }
}
