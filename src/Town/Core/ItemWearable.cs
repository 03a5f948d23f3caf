/*
 * Implements a costume item that switches between folded and unfolded SVGs from
 * AnimalPartsManager. It sizes its picture, collider and hanger point to match. Dragging unfolds
 * it, a hanger area unfolds it, and any other triggered area folds it. State changes are ignored
 * while the item is wrapped. The costume type is saved in WearableSaveData, which copies the
 * common item fields from the base save.
 */
using DPCommon;
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class WearableSaveData : ItemSaveData
    {
        public AnimalCostumeType costumeType;
        public WearableSaveData(ItemSaveData baseData)
                : base(baseData)
        {
            // The shared fields are copied explicitly from the given base data.
            this.UniqueId = baseData.UniqueId;
            this.ItemId = baseData.ItemId;
            this.LocationId = baseData.LocationId;
            this.Position = baseData.Position;
            this.EffectSaveData = baseData.EffectSaveData;
        }
    }

    public class ItemWearable : ItemDraggable
    {
        public enum ClothState
        {
            Folded,
            Unfolded
        }

        [SerializeField]
        private AnimalCostumeType costumeType;
        [SerializeField]
        private SVGRenderer visual;


        /// <summary>
        /// Starts at Folded, the enum's default, so the first SetCostumeType shows the folded
        /// picture.
        /// </summary>
        private ClothState currentClothState;

        [SerializeField]
        protected Transform hangerAttachPoint;

        #region Public Properties
        public AnimalCostumeType CostumeType => costumeType;

        /// <summary>
        /// Position of the hanger point in this item's local space, or zero when no hanger point is
        /// set.
        /// </summary>
        public Vector3 HangerAttachOffset => !hangerAttachPoint ? Vector3.zero : transform.InverseTransformPoint(hangerAttachPoint.position);

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Editor callback, guarded so nothing runs before an AnimalPartsManager instance exists.
        /// </summary>
        public void OnValidate()
        {
            if (AnimalPartsManager.Instance != null)
            {
                SetCostumeType(costumeType);
            }
        }

        public override void Initialize()
        {
            base.Initialize();

            SetCostumeType(costumeType);
        }

        /// <summary>
        /// Stores the type, then redraws with the current fold state. A wrapped item keeps its old
        /// picture.
        /// </summary>
        public void SetCostumeType(AnimalCostumeType type)
        {
            costumeType = type;
            SetClothState(currentClothState);
        }

        public void SetClothState(ClothState state)
        {
            // While wrapped, neither the picture nor currentClothState changes.
            if(IsWrapped())
            {
                return;
            }

            currentClothState = state;
            AnimalCostume costume = AnimalPartsManager.GetCostume(costumeType);
            if (currentClothState == ClothState.Folded)
            {
                visual.vectorGraphics = costume.GetFoldedSVG();
            }
            else
            {
                visual.vectorGraphics = costume.GetUnfoldedSVG();
            }
            // The hanger point, if any, takes the costume's height. The picture is lifted by half
            // its height so its bottom sits on the pivot, like the box.
            if (hangerAttachPoint != null)
            {
                hangerAttachPoint.localPosition = hangerAttachPoint.localPosition.CopyChangeY(costume.GetHangerHeight());
            }
            if (visual.vectorGraphics != null)
            {
                visual.transform.localPosition = new Vector3(0, visual.vectorGraphics.bounds.size.y / 2f, 0);
            }
            var collider = GetComponent<BoxCollider2D>();
            // The collider takes the picture's size and is lifted by half its height. A height of
            // 3 gives an offset of (0, 1.5).
            if (collider != null && visual.vectorGraphics != null)
            {
                collider.size = visual.vectorGraphics.bounds.size;
                collider.offset = new Vector2(0, collider.size.y / 2f);
            }
        }
        /// <summary>
        /// Picking the item up always unfolds it.
        /// </summary>
        protected override void HandleOnDragStartSpecificActions()
        {
            base.HandleOnDragStartSpecificActions();
            SetClothState(ClothState.Unfolded);
        }

        public override void OnItemTriggeredArea(ActionArea area)
        {
            base.OnItemTriggeredArea(area);
            // Only ActionAreaClothesHanger unfolds the costume. Every other area folds it.
            ClothState newState = area is ActionAreaClothesHanger ? ClothState.Unfolded : ClothState.Folded;
            SetClothState(newState);
        }
        #endregion Public Methods


        public override void ApplySaveData(SaveData data)
        {
            // Base data is applied first. The costume is then redrawn with the saved type and the
            // current fold state.
            base.ApplySaveData(data);
            var wearable = data as WearableSaveData;
            AnimalCostumeType type = wearable.costumeType;
            SetCostumeType(type);
        }

        public override SaveData GetSaveData()
        {
            WearableSaveData saveData = new WearableSaveData((ItemSaveData)base.GetSaveData());
            saveData.costumeType = costumeType;
            return saveData;
        }
    }
}
