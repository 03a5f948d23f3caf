using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Base of everything the save system keeps: it carries its save data and id, owns the action
    /// areas on it (and through them the objects they hold), sorts itself through its sorted
    /// renderer controller, and hears what happens in its areas.
    /// </summary>
    public class SaveableObject : MonoBehaviour, ISaveable, ISortingProxy
    {
        [SerializeField]
        protected List<ActionArea> ownedAreas = new List<ActionArea>();

        [SerializeField]
        protected SortedRendererController sortedRendererController;

        protected ObjectState currentState = ObjectState.Active;
        protected int maxSortingOrder;

        private SaveData saveData;

        public SaveData SaveData {
            get {
                if (saveData == null) {
                    saveData = NewSaveData();
                }
                return saveData;
            }
        }

        public string UniqueDataID {
            get { return SaveData.UniqueId; }
        }

        public int DefaultLocationID {
            get { return SaveData.DefaultLocationId; }
        }

        public int MaxSortingOrder {
            get { return maxSortingOrder; }
        }

        public ObjectState CurrentState {
            get { return currentState; }
        }

        public List<ActionArea> OwnedAreas {
            get { return ownedAreas; }
        }

        /// <summary>
        /// Sets up the renderers and the owned areas, then the objects that the scene already put
        /// into those areas.
        /// </summary>
        public virtual void Initialize()
        {
            if (sortedRendererController != null) {
                sortedRendererController.Initialize();
            }

            foreach (ActionArea area in ownedAreas) {
                area.SetOwner(this);
                area.Initialize();
            }

            foreach (ActionAreaAttach area in GetSaveableAreas()) {
                foreach (SaveableObject possessed in area.PossessedObjects) {
                    if (possessed is SaveableObjectStatic) {
                        possessed.Initialize();
                    }
                }
            }
        }

        public SaveableObject GetSaveableObject()
        {
            return this;
        }

        protected virtual SaveData NewSaveData()
        {
            return new SaveData();
        }

        public virtual SaveData GetSaveData()
        {
            return SaveData;
        }

        public virtual void ApplySaveData(SaveData data)
        {
            saveData = data;
        }

        public virtual HierarchyData GetHierarchyData()
        {
            return new HierarchyData(this);
        }

        /// <summary>
        /// The areas whose objects are saved with this one; items passing through a destroy area
        /// are on their way out and are not.
        /// </summary>
        public List<ActionAreaAttach> GetSaveableAreas()
        {
            List<ActionAreaAttach> areas = new List<ActionAreaAttach>();
            foreach (ActionArea area in ownedAreas) {
                ActionAreaAttach attach = area as ActionAreaAttach;
                if (attach != null && !(attach is ActionAreaDestroy)) {
                    areas.Add(attach);
                }
            }
            return areas;
        }

        /// <summary>
        /// Forgets the save data and the items its areas held, and shows the object again, so it
        /// starts over as new.
        /// </summary>
        public virtual void Reset()
        {
            saveData = null;
            currentState = ObjectState.Active;
            foreach (ActionAreaAttach area in GetSaveableAreas()) {
                area.PossessedObjects.RemoveAll(possessed => possessed is ItemDraggable);
            }
            if (sortedRendererController != null) {
                sortedRendererController.ToggleRenderers(true);
            }
        }

        public virtual void SetSortingLayerValueAndOrder(int sortingLayerValue, int sortingOrder)
        {
            maxSortingOrder = sortingOrder;
            if (sortedRendererController != null) {
                int highest = sortedRendererController.SetSortingLayerAndRelativeSortingOrder(sortingLayerValue, sortingOrder);
                if (highest != int.MinValue) {
                    maxSortingOrder = highest;
                }
            }
        }

        public virtual int GetSortingLayerValue()
        {
            return sortedRendererController != null ? sortedRendererController.GetTopSortingLayerValue() : 0;
        }

        public virtual int GetOrderInLayer()
        {
            return sortedRendererController != null ? sortedRendererController.GetTopOrderInLayer() : 0;
        }

        /// <summary>
        /// Active objects are shown and take part; inactive ones are shown but still; hidden ones
        /// are neither. The owned areas follow, and with them what they hold.
        /// </summary>
        public virtual void ToggleObject(ObjectState state, bool withChildren = true)
        {
            currentState = state;
            if (sortedRendererController != null) {
                sortedRendererController.ToggleRenderers(state != ObjectState.InActiveAndHiding);
            }
            foreach (ActionArea area in ownedAreas) {
                area.ToggleArea(state, withChildren);
            }
        }

        protected void SortOwnedAreas()
        {
            foreach (ActionAreaAttach area in GetSaveableAreas()) {
                area.UpdateAreaSorting();
            }
        }

        internal void NotifyItemAttached(ActionAreaAttach area, ItemDraggable item)
        {
            OnItemAttachedToOwnedArea(area, item);
        }

        internal void NotifyItemDetached(ActionAreaAttach area, ItemDraggable item)
        {
            OnItemDetachedFromOwnedArea(area, item);
        }

        internal void NotifyItemHovering(ActionAreaAttach area, ItemDraggable item)
        {
            OnItemHoveringInOwnedArea(area, item);
        }

        internal void NotifyItemInPosition(ActionAreaAttach area, ItemDraggable item)
        {
            OnItemInPositionInOwnedArea(area, item);
        }

        protected virtual void OnItemAttachedToOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
        }

        protected virtual void OnItemDetachedFromOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
        }

        protected virtual void OnItemHoveringInOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
        }

        protected virtual void OnItemInPositionInOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
        }
    }
}
