/*
 * Controls a toilet bowl whose lid opens while a dragged item hovers over its check area and shuts
 * again once nothing is held. Attaching an item opens the lid, cancels a pending close, disables
 * the check area and tap collider, and reports true through delegateOnItemAttached. Detaching
 * splashes (except from the animal slot), schedules a flush, re-enables those checkers and reports
 * false. Delays run through MonoBehaviour.Invoke by method name, so each step cancels by the same
 * name before re-arming, which keeps one pending call per step.
 */
using DRATEREX.Town.Core;
using DRATEREX.Town.Street;
using SVGImporter;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
    public class MallFloor2ToiletBowl : SaveableObjectStatic
    {
        [SerializeField] private DoorMechanism doorMechanism;
        [SerializeField] private EffectController particle;
        [SerializeField] private BoxCollider2D toiletTapCollider;
        [SerializeField] private BoxCollider2D areaSitCollider;
        [SerializeField] private SVGRenderer toiletClapDoor;

        public delegate void DelegateOnItemAttached(bool isAttached);
        public DelegateOnItemAttached delegateOnItemAttached;

        private ActionAreaAttach checkArea;
        private ActionAreaAttachSlot animalSlot;
        private ActionAreaAttachSlot itemSlot;
        private bool isAutoOpen;

        private int cachedToiletDoorLayer;

        public override void Initialize()
        {
            base.Initialize();
            // The owned areas are read by position: index 0 must be the hover check area, 1 the
            // animal slot and 2 the item slot.
            checkArea = ownedAreas[0] as ActionAreaAttach;
            animalSlot = ownedAreas[1] as ActionAreaAttachSlot;
            itemSlot = ownedAreas[2] as ActionAreaAttachSlot;
            cachedToiletDoorLayer = toiletClapDoor.sortingOrder;
        }

        protected override void OnItemAttachedToOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            if (!doorMechanism.IsOpen)
            {
                doorMechanism.ToggleDoor(true);
            }
            base.OnItemAttachedToOwnedArea(area, item);

            // A close queued by hovering would otherwise shut the lid on the newly seated item.
            CancelInvoke("CloseTheDoor");
            SetCheckingCollidersEnable(false);
            delegateOnItemAttached.Invoke(true);
        }

        protected override void OnItemHoveringInOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemHoveringInOwnedArea(area, item);

            if (area == checkArea)
            {
                // Only a lid opened here is marked as auto-opened, so a lid the player opened is
                // not closed by these timers.
                if (!doorMechanism.IsOpen && !doorMechanism.IsAnimating)
                {
                    doorMechanism.ToggleDoor();
                    isAutoOpen = true;
                }

                // Each hover event re-arms the 0.2 s close, so the lid stays open while hovering
                // continues. If hovering ends at t=3.0, the lid starts closing at t=3.2.
                if (doorMechanism.IsOpen && isAutoOpen)
                {
                    CancelInvoke("CloseTheDoor");
                    Invoke("CloseTheDoor", 0.2f);
                }
            }
        }

        protected override void OnItemDetachedFromOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemDetachedFromOwnedArea(area, item);
            if (area != animalSlot)
            {
                particle.Play();
                LocalSceneManager.Instance.SoundPlayer.Play("WaterSplash", this.transform);
            }
            // A detach at t=0 flushes at t=0.5 and checks for closing at t=1.5. Another detach
            // restarts both timers.
            CancelInvoke("FlushedOver");
            CancelInvoke("FlushTheToilet");
            Invoke("FlushTheToilet", 0.5f);

            SetCheckingCollidersEnable(true);
            delegateOnItemAttached.Invoke(false);
        }

        void FlushTheToilet()
        {
            LocalSceneManager.Instance.SoundPlayer.Play("Toilet", this.transform);

            CancelInvoke("FlushedOver");
            Invoke("FlushedOver", 1);

            areaSitCollider.enabled = true;
        }

        void FlushedOver()
        {
            // The lid closes only if it was auto-opened and both slots are empty, so a remaining
            // animal or item keeps it open.
            if (isAutoOpen && animalSlot.PossessedObjects.Count <= 0 && itemSlot.PossessedObjects.Count <= 0)
            {
                CloseTheDoor();
                isAutoOpen = false;
            }
        }

        void CloseTheDoor()
        {
            // ToggleDoor flips the state, so it is guarded to keep a closed lid from reopening.
            if (doorMechanism.IsOpen)
            {
                doorMechanism.ToggleDoor();
            }
            isAutoOpen = false;
        }

        void SetCheckingCollidersEnable(bool isEnable)
        {
            checkArea.ToggleArea(isEnable ? ObjectState.Active : ObjectState.InActive, true);
            toiletTapCollider.enabled = isEnable;
        }

        public void Toggle(bool isEnable)
        {
            //Free animal slot
            if(isEnable && animalSlot.PossessedObjects.Count <= 0)
            {
                // Hover checking and the tap collider return only when the bowl is enabled and no
                // animal is seated.
                SetCheckingCollidersEnable(true);
            }
            else
            {
                SetCheckingCollidersEnable(false);
            }
            // The animal slot follows isEnable whether or not it is occupied.
            animalSlot.ToggleArea(isEnable ? ObjectState.Active : ObjectState.InActive, true);
        }
        IEnumerator OnItemDropped()
        {
            cachedToiletDoorLayer = toiletClapDoor.sortingOrder;
            toiletClapDoor.sortingOrder = 3600;
            yield return new WaitForSeconds(1);
            print(cachedToiletDoorLayer);
            toiletClapDoor.sortingOrder = cachedToiletDoorLayer;
        }

        /// <summary>
        /// Empty override, so ToggleObject on the bowl changes nothing; its areas are switched
        /// through Toggle instead.
        /// </summary>
        public override void ToggleObject(ObjectState state, bool withChildren = true)
        {
        }
    }
}
