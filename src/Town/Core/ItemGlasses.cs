/*
 * Implements a pair of glasses whose SVG is chosen by glassType from AnimalPartsManager. It fits a
 * box collider that is wider and taller than the picture. The visual is rebuilt on Initialize, on
 * inspector changes and after the glass type is loaded from save data.
 */
using DPCommon;
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class ItemGlasses : ItemDraggable
    {
        [SerializeField]
        private SVGRenderer glassSVG;

        [SerializeField, HideInInspector]
        private int glassType = 0;


        #region Public Properties
        public int GlassType { get => glassType; set => glassType = value; }
        #endregion Public Properties

        #region Public Methods

        public override void Initialize()
        {
            base.Initialize();
            UpdateVisual();
        }

        /// <summary>
        /// Editor callback, guarded so nothing runs before an AnimalPartsManager instance exists.
        /// </summary>
        public void OnValidate()
        {
            if (AnimalPartsManager.Instance != null)
            {
                UpdateVisual();
            }
        }

        private void UpdateVisual()
        {
            // If no SVG exists for glassType, the renderer and the collider stay as they were.
            var svg = AnimalPartsManager.GetGlasses(glassType);
            if (svg != null)
            {
                glassSVG.vectorGraphics = svg;

                var collider = GetComponent<BoxCollider2D>();
                if (collider != null)
                {
                    // The box is 1.1 times the picture's width and 1.3 times its height, but the
                    // offset uses the unscaled half height. Bounds of 2 by 1 give a size of (2.2,
                    // 1.3) and an offset of (0, 0.5).
                    Vector3 size = svg.bounds.size;
                    size.x = size.x * 1.1f;
                    size.y = size.y * 1.3f;
                    collider.size = new Vector2(size.x, size.y);
                    collider.offset = new Vector2(0, svg.bounds.size.y / 2f);
                }
            }
        }
        #endregion Public Methods


        /// <summary>
        /// Half the height of the SVG now assigned to glassSVG.
        /// </summary>
        public float GetGlassCenterPoint()
        {
            return glassSVG.vectorGraphics.bounds.size.y / 2f;
        }


        public override void ApplySaveData(SaveData data)
        {
            base.ApplySaveData(data);
            AnimalGlassesSaveData saveData = (AnimalGlassesSaveData)data;
            // The glass type is read after the base data is applied, and the visual is rebuilt
            // from it.
            glassType = saveData.glassType;
            UpdateVisual();
        }

        public override SaveData GetSaveData()
        {
            AnimalGlassesSaveData saveData = new AnimalGlassesSaveData((ItemSaveData)base.GetSaveData());
            saveData.glassType = glassType;
            return saveData;
        }
    }
}
