/*
 * Implements a food item that can combine with another food through the first
 * ActionAreaCombineFood among its owned areas. UpdateVisual asks FoodManager for a combined SVG
 * while that area holds a food, or for this food's own SVG by type and index otherwise. It then
 * resizes the item and area box colliders to fit the picture. Consuming hides and unparents this
 * item and every draggable held in its saveable areas, reporting each one to LocalSceneManager.
 * The food type and SVG index are saved, and the visual is rebuilt when they are loaded.
 */
using DPCommon;
using SVGImporter;
using System;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class ItemConsumable : ItemDraggable
    {
        #region Fields

        [SerializeField]
        protected FoodItemTypes foodType;
        [SerializeField, HideInInspector]
        private int foodSVGIndex = 0;
        [SerializeField]
        private SVGRenderer visual;

        /// <summary>
        /// Set by TryListenToCombineAction during Initialize. Until then UpdateVisual takes the
        /// single-food path.
        /// </summary>
        ActionAreaCombineFood combinationHolder;

        #endregion Fields

        #region Public Properties

        public FoodItemTypes FoodType { get { return foodType; } }
        public int FoodSVGIndex { get => foodSVGIndex; set => foodSVGIndex = value; }
        public Color FoodColor { get; private set; }
        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Editor callback, guarded so the visual is only rebuilt when a FoodManager instance
        /// exists.
        /// </summary>
        public void OnValidate()
        {
            if (FoodManager.Instance != null)
            {
                UpdateVisual();
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            TryListenToCombineAction();
        }

        public void SetFoodType(FoodItemTypes type)
        {
            this.foodType = type;
        }

        #endregion Public Methods

        #region Private Methods
        /// <summary>
        /// Only the first ActionAreaCombineFood found is used. Unsubscribing before subscribing
        /// keeps a repeated Initialize from adding a second OnItemAdded handler.
        /// </summary>
        private void TryListenToCombineAction()
        {
            foreach (var area in ownedAreas)
            {
                if (area is ActionAreaCombineFood)
                {
                    combinationHolder = (ActionAreaCombineFood)area;
                    break;
                }
            }

            if (combinationHolder != null)
            {
                combinationHolder.OnItemCombined -= OnItemAdded;
                combinationHolder.OnItemCombined += OnItemAdded;
            }
            else
            {
                Debug.Log("This food item does not possess a ActionAreaCombineFood. Please add this if this item is able to be combined with other food.");
            }
        }

        /// <summary>
        /// Always true here. Subclasses may override it to refuse consumption.
        /// </summary>
        public virtual bool CanConsume()
        {
            return true;
        }

        public void Consume()
        {
            OnConsumed();
        }

        /// <summary>
        /// Each held draggable has its area action interrupted before it is hidden, detached and
        /// reported as an orphan. The food itself is handled last in the same way.
        /// </summary>
        private void OnConsumed()
        {
            var areas = GetSaveableAreas();
            foreach (var area in areas)
            {
                foreach (var possessed in area.PossessedObjects)
                {
                    if (possessed is ItemDraggable)
                    {
                        ItemDraggable item = possessed as ItemDraggable;
                        area.InterruptAction(item);
                        item.ToggleObject(ObjectState.InActiveAndHiding, true);
                        item.transform.parent = null;
                        LocalSceneManager.Instance.NotifyOrphanItem(item, false);
                    }
                }
            }
            ToggleObject(ObjectState.InActiveAndHiding, true);
            transform.parent = null;
            LocalSceneManager.Instance.NotifyOrphanItem(this, false);
        }

        /// <summary>
        /// A forced add skips the log, the combine effect and the sound, but the visual is
        /// refreshed in both cases.
        /// </summary>
        private void OnItemAdded(ItemConsumable item, bool forced = false)
        {
            if (!forced)
            {
                Debug.Log("Added " + item.foodType + " to " + foodType);
                (EffectManager as ItemFoodVisualEffects).ShowCombineEffect();
                //Play sound
                ItemSoundManager.Instance.PlayCustomItemSound("CreateFood", transform, true);
            }

            UpdateVisual();
        }

        protected void UpdateVisual()
        {
            SVGAsset svg = null;
            // The partner is taken from slot 0 of the combine area and cast to ItemConsumable, so
            // the combined SVG depends on both food types.
            if (combinationHolder != null && combinationHolder.IsSlotTaken())
            {
                ItemConsumable otherItem = (ItemConsumable)combinationHolder.PossessedObjects[0];
                svg = FoodManager.GetCombinedFoodSVG(foodType, otherItem.foodType);
            }
            else
            {
                var data = FoodManager.GetFoodItemData(foodType);
                // A default FoodItemData means FoodManager had no entry for this food type, and
                // that case is only logged.
                if (!data.Equals(default(FoodManager.FoodItemData)))
                {
                    FoodColor = data.foodSVGs[foodSVGIndex].foodColor;
                    if (data.foodSVGs != null)
                    {
                        svg = data.foodSVGs[foodSVGIndex].foodSVG;
                    }
                }
                else
                {
                    Debug.Log("Cannot find data of " + foodType);
                }
            }

            // When no SVG was found, the renderer and the colliders keep their previous state.
            if (svg != null)
            {
                visual.vectorGraphics = svg;

                UpdateColliders(svg.bounds.size);
            }
        }

        /// <summary>
        /// Each box is given the SVG's size and lifted by half its height so its bottom sits on the
        /// pivot. Bounds of 2 by 4 give a size of (2, 4) and an offset of (0, 2).
        /// </summary>
        protected virtual void UpdateColliders(Vector2 svgSize)
        {
            foreach (var area in ownedAreas)
            {
                var areaCollider = area.GetComponent<BoxCollider2D>();
                if (areaCollider != null)
                {
                    areaCollider.size = svgSize;
                    areaCollider.offset = new Vector2(0, svgSize.y / 2f);
                }
            }

            var itemCollider = GetComponent<BoxCollider2D>();
            if (itemCollider != null)
            {
                itemCollider.size = svgSize;
                itemCollider.offset = new Vector2(0, svgSize.y / 2f);
            }
        }
        #endregion Private Methods


        public override void ApplySaveData(SaveData data)
        {
            // The food fields are set and the visual rebuilt before base.ApplySaveData restores
            // the id and the position.
            ConsumeableSaveData saveData = (ConsumeableSaveData)data;
            foodType = saveData.foodType;
            foodSVGIndex = saveData.foodSVGIndex;
            UpdateVisual();
            base.ApplySaveData(data);
        }

        public override SaveData GetSaveData()
        {
            // Wraps the base ItemSaveData so the id, location and position come from ItemBase.
            ConsumeableSaveData saveData = new ConsumeableSaveData((ItemSaveData)base.GetSaveData());
            saveData.foodType = foodType;
            saveData.foodSVGIndex = foodSVGIndex;
            return saveData;
        }
    }
}
