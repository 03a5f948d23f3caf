/*
 * Turns an object moved by a DPDrag2D component into a game item: the drag component's start,
 * per-frame and end callbacks fire this item's public events and then virtual handlers. Those
 * handlers scale the item, add it to and remove it from the camera's dynamic targets, play sounds,
 * notify hovered areas and, on release, raycast for an ActionArea that accepts the item. An
 * ItemDraggableVisualEffects instance holds wrap and cooking state; if none is assigned, one is
 * created from a resource. Its wrap toggle drives the item's visible state, and cooking is passed
 * down to items held in this item's areas. Initialize must run before any drag, since it wires the
 * collider, drag component, raycast buffer and effect manager.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using DG.Tweening;
using DPCommon;
using EasyEditor;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class ItemDraggable : ItemBase, ICameraBlocker
    {
        private const string VISUAL_EFFECT_MANAGER_PATH = "Managers/VisualEffectsManager";

        public delegate void DraggableItemHandler(ItemDraggable item);

        [Serializable]
        public struct AnimalAttachPoint
        {
            public Transform attachPoint;
            /// <summary>
            /// May combine several flags; GetAnimalAttachOffset takes the first entry whose flags
            /// include every requested bit.
            /// </summary>
            [EnumFlag] public AnimalHandSide handside;
        }

        public event DraggableItemHandler OnItemDragStart;
        public event DraggableItemHandler OnItemDragging;
        public event DraggableItemHandler OnItemDragEnd;

        /// <summary>
        /// Receives the item, the new wrapped state and whether the change came from save data;
        /// invoked from OnWrapEffectToggled after the visible state has been switched.
        /// </summary>
        public Action<ItemDraggable, bool, bool> OnItemWrapped;

        public DPDrag2D Drag
        {
            get { return drag; }
        }

        public ItemDraggableSize Size
        {
            get { return size; }
        }

        public ItemDraggableVisualEffects EffectManager
        {
            get { return effectManager; }
        }

        public bool ScaleUpOnDrag
        {
            get { return scaleUpOnDrag; }
        }

        public bool CanDestroy
        {
            get { return canDestroy; }
        }

        public bool CanCook
        {
            get { return canCook; }
        }

        public SoundInfo OnDragEndSound
        {
            get { return onDragEndSound; }
        }

        public SaveableObject Parent
        {
            get { return parent; }
        }

        /// <summary>
        /// The area the item last left. A swap area sends the item it replaces back there.
        /// </summary>
        public ActionArea LastArea
        {
            get { return lastArea; }
        }

        [SerializeField] protected ItemDraggableSize size = ItemDraggableSize.ItemSmall;
        /// <summary>
        /// A mask of -1 has every bit set, so by default the raycasts consider all layers.
        /// </summary>
        [Space(10)] [SerializeField] protected LayerMask raycastMask = -1;
        [SerializeField] protected bool scaleUpOnDrag = true;
        [SerializeField] protected bool canDestroy = true;
        [SerializeField] protected bool canCook = true;


        protected DPDrag2D drag;
        private bool customDragPivot = false;

        protected Collider2D inputCollider;
        [SerializeField] protected bool raycastMultipleTransforms;
        [Visibility("raycastMultipleTransforms", false)] [SerializeField]
        protected Transform raycastTransform;
        [Visibility("raycastMultipleTransforms", true)] [SerializeField]
        protected List<Transform> raycastTransforms;

        /// <summary>
        /// Reused on every multi-origin cast and refilled from raycastTransforms, so no array is
        /// allocated per drag.
        /// </summary>
        protected Vector2[] raycastOrigins;

        [SerializeField] protected ItemDraggableVisualEffects effectManager;

        [SerializeField] protected List<AnimalAttachPoint> animalAttachPoints = new List<AnimalAttachPoint>();

        [SerializeField] protected List<ItemRotationConfig> rotationConfig = new List<ItemRotationConfig>();

        [SerializeField] protected SoundInfo onDragStartSound;
        [SerializeField] protected SoundInfo onDraggingSound;
        [SerializeField] protected SoundInfo onDragEndSound;
        [SerializeField] protected List<SoundInfo> customSounds;

        /// <summary>
        /// -1 means no dragging loop sound is playing; any other value is the id needed to stop it
        /// at drag end.
        /// </summary>
        protected int onDraggingSoundId = -1;

        protected SaveableObject parent;
        private ActionArea lastArea;

        protected Sequence scaleSequence;
        /// <summary>
        /// Read at drag end: a release within 0.2 seconds of this time counts as a tap.
        /// </summary>
        private float dragStartTime;

        /// <summary>
        /// When no raycast transform is set, the item's own transform is used; with
        /// raycastMultipleTransforms it is still the origin of the hover and the down and up casts.
        /// The origin buffer is sized once here, so raycastTransforms must not change length after
        /// Initialize.
        /// </summary>
        public override void Initialize()
        {
            raycastTransform = raycastTransform == null ? transform : raycastTransform;
            if (raycastMultipleTransforms)
            {
                raycastOrigins = new Vector2[raycastTransforms.Count];
            }

            inputCollider = GetComponent<Collider2D>();

            // Must come before AssertValidEffectManager, which hands the drag component and the
            // input collider to the effect manager.
            InitializeDrag();
            AssertValidEffectManager();

            base.Initialize();
        }

        private void InitializeDrag()
        {
            drag = GetComponent<DPDrag2D>();

            if (drag != null)
            {
                // Removing before adding keeps a single subscription when Initialize runs more
                // than once.
                drag.OnDragStart -= OnDragStart;
                drag.OnDragging -= OnDragging;
                drag.OnDragEnd -= OnDragEnd;

                drag.OnDragStart += OnDragStart;
                drag.OnDragging += OnDragging;
                drag.OnDragEnd += OnDragEnd;

                // Overrides whatever move speed is set on the drag component.
                drag.Settings.moveSpeed = 3;

                // Records the authored pivot setting, so that OnWrapEffectToggled only toggles the
                // custom pivot on items that had it enabled.
                customDragPivot = drag.Settings.customPivot.enabled;
            }
            else
            {
                Debug.LogError("Draggable item with name " + name + " is missing dragscript.");
            }
        }

        private void AssertValidEffectManager()
        {
            // Outside play mode no effect manager is created or wired.
            if (!Application.isPlaying)
            {
                return;
            }

            if (effectManager == null)
            {
                var effectManagerPrefab = ResourceManager.GetObject<ItemDraggableVisualEffects>(VISUAL_EFFECT_MANAGER_PATH);
                var effectManagerInstance = Instantiate(effectManagerPrefab);
                // The created manager becomes a child placed at this item's origin, so it moves
                // with the item.
                effectManagerInstance.transform.parent = transform;
                effectManagerInstance.transform.localPosition = Vector3.zero;

                effectManager = effectManagerInstance;
            }

            // setting rendererController of vfx 
            effectManager.RenderController = sortedRendererController;
            effectManager.InitializeDraggingEffects(drag);
            effectManager.InitializeWrapEffect(inputCollider);
            // Unsubscribe first so repeated calls leave one handler.
            effectManager.OnWrapEffectToggled -= OnWrapEffectToggled;
            effectManager.OnWrapEffectToggled += OnWrapEffectToggled;
        }

        public List<SoundInfo> CustomSounds()
        {
            // Merges the three drag sounds into customSounds without duplicates, so the list grows
            // only on the first call and later calls return the same contents.
            TryAddCustomSound(onDragStartSound);
            TryAddCustomSound(onDraggingSound);
            TryAddCustomSound(onDragEndSound);

            return customSounds;
        }

        private void TryAddCustomSound(SoundInfo soundInfo)
        {
            if (soundInfo != null && !customSounds.Contains(soundInfo))
            {
                customSounds.Add(soundInfo);
            }
        }

        public override SaveData GetSaveData()
        {
            // Assumes the base save data is an ItemSaveData; a local position is stored only while
            // the item has a parent.
            ItemSaveData itemSaveData = base.GetSaveData() as ItemSaveData;

            if (parent != null)
            {
                itemSaveData.LocalPosition = new LocalPositionData(this);
            }

            if (effectManager != null)
            {
                itemSaveData.EffectSaveData = effectManager.GetSaveData();
            }

            return itemSaveData;
        }

        public override void ApplySaveData(SaveData data)
        {
            base.ApplySaveData(data);

            ItemSaveData itemSaveData = data as ItemSaveData;

            if (effectManager != null)
            {
                effectManager.ApplySaveData(itemSaveData.EffectSaveData);
            }
        }

        public override void Reset()
        {
            base.Reset();

            if (effectManager != null)
            {
                effectManager.ResetToDefault();
            }

            // Drops every subscriber, including those added by
            // ItemDraggableFrontPlan.RegisterItemDraggable, and forgets the last area.
            OnItemDragStart = null;
            OnItemDragging = null;
            OnItemDragEnd = null;
            lastArea = null;
        }

        public override void ToggleObject(ObjectState state, bool withChildren = true)
        {
            if (inputCollider != null)
            {
                // Input is enabled only in the Active state, even when the base call below is
                // skipped.
                ToggleInputCollider(state == ObjectState.Active);
            }

            if (effectManager != null)
            {
                // The effect manager is hidden only for InActiveAndHiding, so wrap or cooking
                // visuals stay visible in other inactive states.
                effectManager.gameObject.SetActive(state != ObjectState.InActiveAndHiding);
            }

            // While wrapped, the visible state belongs to OnWrapEffectToggled, which calls
            // base.ToggleObject directly and so bypasses this guard.
            if (state == currentState || IsWrapped())
            {
                return;
            }

            base.ToggleObject(state, withChildren);
        }


        protected override void OnItemAttachedToOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemAttachedToOwnedArea(area, item);

            if (Application.isPlaying)
            {
                // An item placed in one of this item's areas takes over its current cooking state,
                // and so do the items it holds.
                ToggleCookingOnItem(item, effectManager.IsCooking);
            }
        }

        protected override void OnItemDetachedFromOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemDetachedFromOwnedArea(area, item);
            // A removed item and everything it holds stop cooking.
            ToggleCookingOnItem(item, false);
        }

        public void ToggleInputCollider(bool on)
        {
            inputCollider.enabled = on;
        }

        /// <summary>
        /// Counts levels of items held in this item's areas, recursing through each possessed
        /// object, which is expected to carry an ItemDraggable. An item holding nothing returns 1;
        /// one holding a single empty item returns 2; the deepest branch decides.
        /// </summary>
        public int GetStackingDepth()
        {
            int depth = 0;

            var areas = GetSaveableAreas();

            foreach (var area in areas)
            {
                foreach (var possessed in area.PossessedObjects)
                {
                    var item = possessed.GetComponent<ItemDraggable>();
                    int childDepth = item.GetStackingDepth();

                    if (childDepth > depth)
                    {
                        depth = childDepth;
                    }
                }
            }

            return depth + 1;
        }

        public Vector3 GetAnimalAttachOffset(AnimalHandSide handSide)
        {
            // If no entry matches, Find returns the default struct, which the check below detects.
            AnimalAttachPoint point = animalAttachPoints.Find(p => ((p.handside & handSide) == handSide));

            if (IsWrapped() || point.Equals(default(AnimalAttachPoint)))
            {
                // Wrapped items and items without a matching attach point report their parent's
                // position.
                return transform.parent.position;
            }

            Transform attachPointParent = point.attachPoint.parent;
            Vector3 originalPos = transform.localPosition;
            Vector3 localScale = transform.localScale;

            // Unit scale during the computation keeps the measured offset independent of the
            // item's current scale.
            transform.localScale = Vector3.one;

            // Parent assignments keep world positions, so the item is hung under its attach point
            // without moving; zeroing the attach point then moves both until the attach point sits
            // on the item's parent's origin. The item's world position at that moment is the
            // result.
            point.attachPoint.parent = transform.parent;
            transform.parent = point.attachPoint;

            point.attachPoint.localPosition = Vector3.zero;

            Vector3 pos = transform.position;

            // Restores the original hierarchy, local position and scale of the item.
            transform.parent = point.attachPoint.parent;
            point.attachPoint.parent = attachPointParent;
            transform.localPosition = originalPos;
            transform.localScale = localScale;

            return pos;
        }

        public virtual Vector3 GetRotationByType(ItemRotationType itemRotationType)
        {
            Vector3 rotation = Vector3.zero;

            // Defaults: left hand turns +42 degrees and right hand -42 degrees around Z; any other
            // type gets zero.
            if (itemRotationType == ItemRotationType.LeftHand)
            {
                rotation = new Vector3(0, 0, 42);
            }
            else if (itemRotationType == ItemRotationType.RightHand)
            {
                rotation = new Vector3(0, 0, -42);
            }

            // The first matching config replaces the default, and its rotationY value becomes the
            // Z angle; for example RightHand with no config yields (0, 0, -42). Wrapped items keep
            // the defaults.
            if (!IsWrapped())
            {
                foreach (var config in rotationConfig)
                {
                    if (config.itemRotationType == itemRotationType)
                    {
                        rotation = new Vector3(0f, 0f, config.rotationY);
                        break;
                    }
                }
            }

            return rotation;
        }

        public virtual void SetDragPlane(DPPlane dragPlane)
        {
            drag.DragAreaController.fallbackPlane = dragPlane;
        }

        public virtual void SetDragCamera(Camera cam)
        {
            drag.Settings.raycastCamera = cam;
        }

        public void ReleaseImmidiately()
        {
            // Relies on the drag component to end the drag;
            // ItemDraggableFrontPlan.ReleaseAllDraggedItemDraggables calls this repeatedly until
            // dragged items leave its list.
            drag.ForceStopDragging();
        }

        public virtual bool IsWrapped()
        {
            return effectManager != null && effectManager.IsWrapped;
        }

        #region Drag Methods

        private void OnDragStart(DPDrag drag)
        {
            // Subscribers always run before the item's own handler for the same phase.
            FireEvent(OnItemDragStart);
            HandleOnDragStartSpecificActions();
        }

        private void OnDragging(DPDrag drag)
        {
            FireEvent(OnItemDragging);
            HandleOnDraggingSpecificActions();
        }

        private void OnDragEnd(DPDrag drag)
        {
            FireEvent(OnItemDragEnd);
            HandleOnDragEndSpecificActions();
        }

        #endregion

        #region Protected Methods

        protected virtual void HandleOnDragStartSpecificActions()
        {
            dragStartTime = Time.time;
            // The item is straightened when picked up.
            transform.rotation = Quaternion.identity;

            if (scaleUpOnDrag)
            {
                // The previous scale tween is killed first so two tweens never fight over the
                // scale.
                TryKillScaleSequence();
                scaleSequence = ItemTweener.ScaleUpItemDraggable(this);
            }

            // Removed again in HandleOnDragEndSpecificActions, so each drag adds and removes the
            // item once.
            LocalSceneManager.Instance.CameraController.AddDynamicTarget(this);

            // Reads effectManager directly, so it must be set; at play time
            // AssertValidEffectManager ensures one exists. Wrapped items, and items without a
            // start sound, play the general pick-up sound.
            if (onDragStartSound != null && !effectManager.IsWrapped)
            {
                ItemSoundManager.Instance.PlayCustomItemSound(onDragStartSound.name, transform);
            }
            else
            {
                ItemSoundManager.Instance.PlayGeneralPickUp(transform);
            }
        }

        protected virtual void HandleOnDraggingSpecificActions()
        {
            TriggerHooverAreas();

            // The loop sound starts at most once per drag, on the first unwrapped drag frame,
            // because the id stays set until drag end.
            if (!IsWrapped() && onDraggingSound != null && onDraggingSoundId == -1)
            {
                onDraggingSoundId = ItemSoundManager.Instance.PlayCustomItemSound(onDraggingSound.name, transform);
            }
        }

        protected virtual void HandleOnDragEndSpecificActions()
        {
            // A release within 0.2 seconds counts as a tap, and OnItemTap may unwrap the item
            // before the attach attempt.
            if (Time.time - dragStartTime < 0.2f)
            {
                OnItemTap();
            }

            TryToAttach();

            if (scaleUpOnDrag)
            {
                TryKillScaleSequence();
                scaleSequence = ItemTweener.ScaleDownItemDraggable(this);
            }

            LocalSceneManager.Instance.CameraController.RemoveDynamicTarget(this);

            // Stops the loop started during dragging and resets the sentinel for the next drag.
            if (onDraggingSoundId != -1)
            {
                ItemSoundManager.Instance.StopCustomItemSound(onDraggingSoundId);
                onDraggingSoundId = -1;
            }
        }

        protected virtual void TriggerHooverAreas()
        {
            List<ActionArea> areas;

            // Runs every drag frame from the single raycast origin only, even when multiple
            // origins are configured.
            if (SortedRaycaster.RaycastForwardUnsorted(raycastTransform.position, raycastMask, out areas))
            {
                foreach (var area in areas)
                {
                    // The item's own slot and areas below its own transform are skipped, so the
                    // item never hovers itself.
                    if (!IsOwnSlot(area) && !IsParentOf(area.transform) && area.CanItemTriggerHooverArea(this))
                    {
                        area.OnItemHovering(this);

                        if (!IsWrapped())
                        {
                            OnHoveringOverArea(area);
                        }
                    }
                }
            }
        }

        protected virtual void OnHoveringOverArea(ActionArea area)
        {
        }

        /// <summary>
        /// Tries three casts in turn: forward (sorted, from all origins when configured), then
        /// down, then up. The first area whose TriggerAction returns true ends the search; if none
        /// does, nothing attaches. A desiredPosition replaces the origin and forces the
        /// single-origin forward cast.
        /// </summary>
        public virtual void TryToAttach(List<Type> ignoredAreaTypes = null, Vector2? desiredPosition = null)
        {
            List<ActionArea> areas;
            List<RaycastHit2D> hits;

            Vector2 position = !desiredPosition.HasValue ? (Vector2)raycastTransform.position : desiredPosition.Value;
            bool actionTriggered = false;

            if (raycastMultipleTransforms && !desiredPosition.HasValue)
            {
                for (int i = 0; i < raycastTransforms.Count; i++)
                {
                    raycastOrigins[i] = raycastTransforms[i].position;
                }

                // areas and hits come back index-aligned, which lets hits[i].point be passed for
                // areas[i].
                SortedRaycaster.RaycastForwardSorted(raycastOrigins, raycastMask, out areas, out hits);
            }
            else
            {
                SortedRaycaster.RaycastForwardSorted(position, raycastMask, out areas, out hits);
            }

            if (areas != null)
            {
                for (int i = 0; i < areas.Count; i++)
                {
                    if (IsOwnSlot(areas[i]) || IsParentOf(areas[i].transform))
                    {
                        continue;
                    }

                    if (!IsAreaIgnored(areas[i], ignoredAreaTypes) && AcceptedForCooking(areas[i]))
                    {
                        actionTriggered = areas[i].TriggerAction(this, true, hits[i].point);

                        if (actionTriggered)
                        {
                            break;
                        }
                    }
                }
            }

            if (!actionTriggered)
            {
                // The down and up passes always use the single position, never the multiple
                // origins.
                if (SortedRaycaster.RaycastDownUnsorted(position, raycastMask, out areas, out hits))
                {
                    for (int i = 0; i < areas.Count; i++)
                    {
                        if (IsOwnSlot(areas[i]) || IsParentOf(areas[i].transform))
                        {
                            continue;
                        }

                        if (!IsAreaIgnored(areas[i], ignoredAreaTypes) && AcceptedForCooking(areas[i]))
                        {
                            actionTriggered = areas[i].TriggerAction(this, true, hits[i].point);

                            if (actionTriggered)
                            {
                                break;
                            }
                        }
                    }
                }
            }

            // Check areas above (for example if we want to trigger an area above the TableOnTop
            if (!actionTriggered)
            {
                if (SortedRaycaster.RaycastUpUnsorted(position, raycastMask, out areas, out hits))
                {
                    for (int i = 0; i < areas.Count; i++)
                    {
                        if (IsOwnSlot(areas[i]) || IsParentOf(areas[i].transform))
                        {
                            continue;
                        }

                        if (!IsAreaIgnored(areas[i], ignoredAreaTypes) && AcceptedForCooking(areas[i]))
                        {
                            actionTriggered = areas[i].TriggerAction(this, true, hits[i].point);

                            if (actionTriggered)
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works like TryToAttach as if the item stood at position, but only asks
        /// CanItemTriggerArea without triggering anything; an area that refuses can still be
        /// replaced by its FallbackArea. There is no upward pass, and null is returned when nothing
        /// qualifies.
        /// </summary>
        public ActionArea GetTargetAreaAtPosition(Vector2 position, List<Type> ignoredAreaTypes = null)
        {
            List<ActionArea> areas;
            List<RaycastHit2D> hits;

            ActionArea targetArea = null;
            // Every origin is shifted by this offset; for example an item at (1, 0) queried at (4,
            // 2) casts from its origins moved by (3, 2).
            var diff = position - (Vector2)transform.position;

            if (raycastMultipleTransforms)
            {
                for (int i = 0; i < raycastTransforms.Count; i++)
                {
                    raycastOrigins[i] = raycastTransforms[i].position + (Vector3)diff;
                }

                SortedRaycaster.RaycastForwardSorted(raycastOrigins, raycastMask, out areas, out hits);
            }
            else
            {
                SortedRaycaster.RaycastForwardSorted(raycastTransform.position + (Vector3)diff, raycastMask, out areas,
                    out hits);
            }

            if (areas != null)
            {
                for (int i = 0; i < areas.Count; i++)
                {
                    if (IsOwnSlot(areas[i]) || IsParentOf(areas[i].transform))
                    {
                        continue;
                    }

                    if (!IsAreaIgnored(areas[i], ignoredAreaTypes) && AcceptedForCooking(areas[i]))
                    {
                        if (areas[i].CanItemTriggerArea(this, false))
                        {
                            targetArea = areas[i];
                            break;
                        }
                        else
                        {
                            if (areas[i].FallbackArea != null && areas[i].FallbackArea.CanItemTriggerArea(this, false))
                            {
                                targetArea = areas[i].FallbackArea;
                                break;
                            }
                        }
                    }
                }
            }

            if (targetArea == null &&
                SortedRaycaster.RaycastDownUnsorted<ActionArea>(raycastTransform.position + (Vector3)diff, raycastMask,
                    out areas, out hits))
            {
                for (int i = 0; i < areas.Count; i++)
                {
                    Debug.Log(areas[i].name);

                    if (IsOwnSlot(areas[i]) || IsParentOf(areas[i].transform))
                    {
                        continue;
                    }

                    if (!IsAreaIgnored(areas[i], ignoredAreaTypes) && AcceptedForCooking(areas[i]))
                    {
                        if (areas[i].CanItemTriggerArea(this, false))
                        {
                            targetArea = areas[i];
                            break;
                        }
                        else
                        {
                            if (areas[i].FallbackArea != null && areas[i].FallbackArea.CanItemTriggerArea(this, false))
                            {
                                targetArea = areas[i].FallbackArea;
                                break;
                            }
                        }
                    }
                }
            }

            return targetArea;
        }

        /// <summary>
        /// Returns false only when this item cannot cook and the area belongs to an item that is
        /// currently cooking; any other owner accepts it.
        /// </summary>
        private bool AcceptedForCooking(ActionArea area)
        {
            if (canCook)
            {
                return true;
            }

            // if this item can't cook, we check whether the owner (probably parent) can cook. In that case we don't want to attach this item to prevent a child cooking multiple times.
            if (area.Owner != null && area.Owner is ItemDraggable)
            {
                var item = (area.Owner as ItemDraggable);
                return !item.effectManager.IsCooking;
            }

            return true;
        }

        /// <summary>
        /// An area is ignored when its type equals a listed type or derives from one; a null list
        /// ignores nothing.
        /// </summary>
        private bool IsAreaIgnored(ActionArea area, List<System.Type> ignoredAreaTypes)
        {
            bool ignore = false;

            if (ignoredAreaTypes != null)
            {
                Type areaType = area.GetType();

                for (int i = 0; i < ignoredAreaTypes.Count; i++)
                {
                    if (areaType == ignoredAreaTypes[i] || (areaType.IsSubclassOf(ignoredAreaTypes[i])))
                    {
                        ignore = true;
                        break;
                    }
                }
            }

            return ignore;
        }

        public virtual void OnItemTriggeredArea(ActionArea area)
        {
        }

        public virtual void OnAttachedToArea(ActionArea area)
        {
            // The area's owner becomes this item's parent, which GetSaveData uses to decide
            // whether to store a local position.
            parent = area.Owner;

            if (area is ActionAreaAnimalHandSlot)
            {
                // The owner is cast with as, so the hook receives null if the owner is not an
                // Animal.
                HandleOnAttachedToAnimalHand(parent as Animal);
            }
        }

        public virtual void OnDetachedFromArea(ActionArea area)
        {
            // Clears the parent only if it still belongs to this area, so a detach that follows an
            // attach elsewhere keeps the new parent.
            if (Parent == area.Owner)
            {
                parent = null;
            }
            // Recorded on every detach, whatever the area type.
            lastArea = area;

            if (area is ActionAreaAnimalHandSlot)
            {
                HandleOnDetachedFromAnimalHand();
            }
        }

        protected virtual void HandleOnAttachedToAnimalHand(Animal animal)
        {
        }

        protected virtual void HandleOnDetachedFromAnimalHand()
        {
        }

        protected virtual void OnDestroy()
        {
            // Stops the scale tween and any other tweens on the transform before the object goes
            // away.
            TryKillScaleSequence();
            transform.DOKill();
        }

        protected virtual void OnWrapEffectToggled(bool wrapped, bool bySaveData)
        {
            // Wrapping hides the item and unwrapping activates it, through the base method because
            // the override refuses while wrapped.
            ObjectState state = wrapped ? ObjectState.InActiveAndHiding : ObjectState.Active;
            base.ToggleObject(state, true);

            if (OnItemWrapped != null)
            {
                OnItemWrapped(this, wrapped, bySaveData);
            }

            if (customDragPivot)
            {
                // Wrapped items drag without the custom pivot; unwrapping restores it.
                drag.Settings.customPivot.enabled = !wrapped;
            }
        }

        protected virtual void OnItemTap()
        {
            // A tap on a wrapped item unwraps it and plays the wrapping sound; unwrapped items
            // ignore taps.
            if (IsWrapped())
            {
                effectManager.UnWrapItem(false);
                ItemSoundManager.Instance.PlayGeneralWrapping(transform);
            }
        }

        protected void FireEvent(DraggableItemHandler eventToFire)
        {
            if (eventToFire != null)
            {
                eventToFire.Invoke(this);
            }
        }

        protected void TryKillScaleSequence()
        {
            if (scaleSequence != null && scaleSequence.IsActive())
            {
                // Kill(false) stops the tween where it is, without jumping to its final scale.
                scaleSequence.Kill(false);
            }
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Starts or stops the cooking effect on item, then recurses through the items it holds, so
        /// a whole stack follows one call.
        /// </summary>
        private void ToggleCookingOnItem(ItemDraggable item, bool canCook)
        {
            if (item != null)
            {
                if (item.EffectManager != null)
                {
                    if (canCook)
                    {
                        item.EffectManager.StartCookingEffect(true);
                    }
                    else
                    {
                        item.EffectManager.StopCookingEffect();
                    }
                }

                ToggleCookingAttachedItemChildren(item, canCook);
            }
        }

        private void ToggleCookingAttachedItemChildren(ItemDraggable item, bool canCook)
        {
            var areas = item.GetSaveableAreas();

            foreach (var area in areas)
            {
                foreach (var possessed in area.PossessedObjects)
                {
                    // The direct cast throws if a possessed object is not an ItemDraggable.
                    ToggleCookingOnItem((ItemDraggable)possessed, canCook);
                }
            }
        }

        #endregion
    }
}
