using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// An area that holds the items dropped on it: it takes the item, moves it into place inside
    /// its collider, sorts it with itself and tells its owner. Lifting the item out interrupts.
    /// </summary>
    public class ActionAreaAttach : ActionArea
    {
        public delegate void AreaItemHandler(ActionAreaAttach area, ItemDraggable item);

        public event AreaItemHandler OnItemInPosition;

        [SerializeField]
        protected List<SaveableObject> possessedObjects = new List<SaveableObject>();

        [SerializeField]
        protected Collider2D areaCollider;

        /// <summary>
        /// Items on the floor sort by their height on it; items on an object sort just above it.
        /// </summary>
        [SerializeField]
        protected bool sortOnFloor;

        [SerializeField]
        protected int sortingOrderOffset = 1;

        [SerializeField]
        protected float positionDuration = 0.2f;

        /// <summary>
        /// The moves that are bringing items into place; lifting an item out stops its move.
        /// </summary>
        protected Dictionary<ItemDraggable, Sequence> itemDraggableSequences = new Dictionary<ItemDraggable, Sequence>();

        public List<SaveableObject> PossessedObjects {
            get { return possessedObjects; }
        }

        public Collider2D AreaCollider {
            get { return areaCollider != null ? areaCollider : GetComponent<Collider2D>(); }
        }

        /// <summary>
        /// The item is held, moved into place, then told.
        /// </summary>
        protected override void Take(ItemDraggable item, bool useTween, Vector2? desiredPosition)
        {
            OnActionTriggered(item);
            PositionItem(item, useTween, desiredPosition);
            item.OnItemTriggeredArea(this);
        }

        public override void InterruptAction(ItemDraggable item)
        {
            if (possessedObjects.Contains(item)) {
                OnActionInterrupted(item);
            }
        }

        public override void OnItemHovering(ItemDraggable item)
        {
            base.OnItemHovering(item);
            if (owner != null) {
                owner.NotifyItemHovering(this, item);
            }
        }

        public override void ToggleArea(ObjectState state, bool withChildren = true)
        {
            base.ToggleArea(state, withChildren);
            if (withChildren) {
                foreach (SaveableObject possessed in possessedObjects.ToArray()) {
                    if (possessed != null) {
                        possessed.ToggleObject(state, true);
                    }
                }
            }
        }

        /// <summary>
        /// Sorts an object standing at the position in this area: by its height on the floor, or
        /// just above the owner.
        /// </summary>
        public void SortInArea(ISortingProxy proxy, Vector3 position)
        {
            if (sortOnFloor) {
                ObjectSorter.SortInArea(proxy, position);
            } else {
                proxy.SetSortingLayerValueAndOrder(GetSortingLayerValue(), GetOrderInLayer() + sortingOrderOffset);
            }
        }

        public void UpdateAreaSorting()
        {
            foreach (SaveableObject possessed in possessedObjects.ToArray()) {
                if (possessed != null) {
                    SortInArea(possessed, possessed.transform.position);
                }
            }
        }

        protected override void OnActionTriggered(ItemDraggable itemDraggable)
        {
            base.OnActionTriggered(itemDraggable);
            if (!possessedObjects.Contains(itemDraggable)) {
                possessedObjects.Add(itemDraggable);
            }
            itemDraggable.OnItemDragStart -= HandleOnItemDragStart;
            itemDraggable.OnItemDragStart += HandleOnItemDragStart;
            itemDraggable.OnAttachedToArea(this);
            if (owner != null) {
                owner.NotifyItemAttached(this, itemDraggable);
            }
        }

        protected override void OnActionInterrupted(ItemDraggable itemDraggable)
        {
            base.OnActionInterrupted(itemDraggable);
            // Taken out of a new list, so a caller walking PossessedObjects may interrupt as it goes.
            possessedObjects = new List<SaveableObject>(possessedObjects);
            possessedObjects.Remove(itemDraggable);

            KillSequence(itemDraggable);
            if (itemDraggable == null) {
                return;
            }
            itemDraggable.OnItemDragStart -= HandleOnItemDragStart;
            itemDraggable.OnDetachedFromArea(this);
            if (owner != null) {
                owner.NotifyItemDetached(this, itemDraggable);
            }
        }

        /// <summary>
        /// Moves the item, under this area, to the wanted point or where it is, kept inside the
        /// area's collider.
        /// </summary>
        protected virtual void PositionItem(ItemDraggable itemDraggable, bool useTween, Vector2? desiredPosition = null)
        {
            Transform itemTransform = itemDraggable.transform;
            itemTransform.SetParent(transform, true);

            Vector3 target = desiredPosition.HasValue ? (Vector3)desiredPosition.Value : itemTransform.position;
            target = KeepInside(target);
            target.z = transform.position.z;

            if (useTween) {
                Sequence sequence = DOTween.Sequence();
                sequence.Append(itemTransform.DOMove(target, positionDuration));
                sequence.OnComplete(() => {
                    itemDraggableSequences.Remove(itemDraggable);
                    OnItemPositioned(itemDraggable);
                });
                itemDraggableSequences[itemDraggable] = sequence;
            } else {
                itemTransform.position = target;
                OnItemPositioned(itemDraggable);
            }
            SortInArea(itemDraggable, target);
        }

        protected void KillSequence(ItemDraggable itemDraggable)
        {
            Sequence sequence;
            if (itemDraggableSequences.TryGetValue(itemDraggable, out sequence)) {
                itemDraggableSequences.Remove(itemDraggable);
                sequence.Kill();
            }
        }

        protected virtual void OnItemPositioned(ItemDraggable itemDraggable)
        {
            if (OnItemInPosition != null) {
                OnItemInPosition(this, itemDraggable);
            }
            if (owner != null) {
                owner.NotifyItemInPosition(this, itemDraggable);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            foreach (SaveableObject possessed in possessedObjects) {
                ItemDraggable item = possessed as ItemDraggable;
                if (item != null) {
                    InterruptAction(item);
                }
            }
        }

        private void HandleOnItemDragStart(ItemDraggable item)
        {
            InterruptAction(item);
        }

        private Vector3 KeepInside(Vector3 point)
        {
            Collider2D area = AreaCollider;
            if (area == null || area.OverlapPoint(point)) {
                return point;
            }
            Bounds bounds = area.bounds;
            return new Vector3(Mathf.Clamp(point.x, bounds.min.x, bounds.max.x), Mathf.Clamp(point.y, bounds.min.y, bounds.max.y), point.z);
        }
    }
}
