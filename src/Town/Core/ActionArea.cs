using System;
using System.Collections.Generic;
using DPCommon;
using TypeReferences;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// A place on an object that does something with an item dropped on it. It takes the items
    /// of the types it accepts (all items when none are listed) while it is active, and hands an
    /// item it refuses on to its fallback area. It sorts like its owner in the raycasts.
    /// </summary>
    public abstract class ActionArea : MonoBehaviour, IDPRaycastReceiverSortingProxy
    {
        [SerializeField]
        protected SaveableObject owner;

        [SerializeField]
        protected ActionArea fallbackArea;

        [SerializeField]
        [ClassExtends(typeof(ItemDraggable))]
        protected List<ClassTypeReference> acceptedItemTypes = new List<ClassTypeReference>();

        [SerializeField]
        protected AnimalLimpManager.AnimalPose animalPose = AnimalLimpManager.AnimalPose.Normal;

        [SerializeField]
        protected AnimalLimpManager.AnimalSleepDirection sleepDirection;

        protected ObjectState areaState = ObjectState.Active;

        public SaveableObject Owner {
            get { return owner; }
        }

        public ActionArea FallbackArea {
            get { return fallbackArea; }
        }

        /// <summary>
        /// The pose an animal takes on this area.
        /// </summary>
        public AnimalLimpManager.AnimalPose AnimalPose {
            get { return animalPose; }
        }

        public AnimalLimpManager.AnimalSleepDirection SleepDirection {
            get { return sleepDirection; }
        }

        public ObjectState AreaState {
            get { return areaState; }
        }

        public void SetOwner(SaveableObject newOwner)
        {
            owner = newOwner;
        }

        public virtual void Initialize()
        {
        }

        public virtual bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            if (item == null || (!ignoreActiveStatus && areaState != ObjectState.Active)) {
                return false;
            }
            if (item == owner || transform.IsChildOf(item.transform)) {
                return false;
            }
            return IsAccepted(item);
        }

        public virtual bool CanItemTriggerHooverArea(ItemDraggable item)
        {
            return CanItemTriggerArea(item);
        }

        public virtual void OnItemHovering(ItemDraggable item)
        {
        }

        /// <summary>
        /// Takes the item when it may, else offers it to the fallback area; false when neither took it.
        /// </summary>
        public virtual bool TriggerAction(ItemDraggable item, bool useTween = true, Vector2? desiredPosition = null)
        {
            if (CanItemTriggerArea(item)) {
                Take(item, useTween, desiredPosition);
                return true;
            }
            return fallbackArea != null && fallbackArea.TriggerAction(item, useTween, desiredPosition);
        }

        /// <summary>
        /// Takes the item whether or not the area is active, as when a scene is rebuilt.
        /// </summary>
        public virtual bool ForceTriggerAction(ItemDraggable item, Vector2? desiredPosition = null)
        {
            if (CanItemTriggerArea(item, true)) {
                Take(item, false, desiredPosition);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Takes an item that may trigger the area: the area acts on it, then the item is told.
        /// </summary>
        protected virtual void Take(ItemDraggable item, bool useTween, Vector2? desiredPosition)
        {
            OnActionTriggered(item);
            item.OnItemTriggeredArea(this);
        }

        /// <summary>
        /// Gives an item back, upright as if picked up: to the area it came from, else to the
        /// fallback area, else onto whatever area lies under it, passing over areas of one type.
        /// </summary>
        protected void SendBack(ItemDraggable item, ActionArea origin, Type passOver)
        {
            item.transform.SetParent(null, true);
            item.transform.rotation = Quaternion.identity;

            if (origin != null && origin != this && origin.TriggerAction(item)) {
                return;
            }
            if (fallbackArea != null && fallbackArea.TriggerAction(item)) {
                return;
            }
            item.TryToAttach(new List<Type> { passOver });
        }

        public virtual void InterruptAction(ItemDraggable item)
        {
            OnActionInterrupted(item);
        }

        public virtual void ToggleArea(ObjectState state, bool withChildren = true)
        {
            areaState = state;
        }

        protected virtual void OnActionTriggered(ItemDraggable itemDraggable)
        {
        }

        protected virtual void OnActionInterrupted(ItemDraggable itemDraggable)
        {
        }

        protected virtual void OnDestroy()
        {
        }

        private bool IsAccepted(ItemDraggable item)
        {
            if (acceptedItemTypes == null || acceptedItemTypes.Count == 0) {
                return true;
            }
            foreach (ClassTypeReference type in acceptedItemTypes) {
                if (type != null && type.Type != null && type.Type.IsInstanceOfType(item)) {
                    return true;
                }
            }
            return false;
        }

        public virtual int GetSortingLayerValue()
        {
            return owner != null ? owner.GetSortingLayerValue() : 0;
        }

        public virtual int GetOrderInLayer()
        {
            return owner != null ? owner.GetOrderInLayer() : 0;
        }
    }
}
