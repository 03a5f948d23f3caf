/*
 * Implements a hat whose SVG, and optionally an override collider, are looked up by hatType
 * through AnimalPartsManager. The visual is rebuilt on Initialize, on inspector changes and after
 * the hat type is loaded from save data.
 */
using DPCommon;
using UnityEngine;
using SVGImporter;

namespace DRATEREX.Town.Core
{
    public class ItemHat : ItemDraggable
    {
        [SerializeField]
        private SVGRenderer hatSVG;

        [SerializeField, HideInInspector]
        private int hatType = 0;


        #region Public Properties
        public int HatType { get => hatType; set => hatType = value; }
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

        /// <summary>
        /// Nothing changes when hatSVG is unset or TryGetHat finds no entry for hatType.
        /// </summary>
        private void UpdateVisual()
        {
            if (hatSVG != null)
            {
                SVGAsset svg;
                AnimalDecorationOverrideColldier overrideCollider;
                if (AnimalPartsManager.TryGetHat(hatType, out svg, out overrideCollider))
                {
                    hatSVG.vectorGraphics = svg;

                    var collider = GetComponent<BoxCollider2D>();
                    if (collider != null)
                    {
                        // Without an override, the box fits the picture with its bottom on the
                        // pivot. Otherwise the override's size and offset are used as they are.
                        if (overrideCollider == null)
                        {
                            collider.size = svg.bounds.size;
                            collider.offset = new Vector2(0, svg.bounds.size.y / 2f);
                        }
                        else
                        {
                            collider.size = overrideCollider.Size;
                            collider.offset = overrideCollider.Offset;
                        }
                    }
                }
            }
        }
        #endregion Public Methods

        public override void ApplySaveData(SaveData data)
        {
            base.ApplySaveData(data);
            AnimalHatSaveData saveData = (AnimalHatSaveData)data;
            // The hat type is read after the base data is applied, and the visual is rebuilt from
            // it.
            hatType = saveData.hatType;
            UpdateVisual();
        }

        public override SaveData GetSaveData()
        {
            AnimalHatSaveData saveData = new AnimalHatSaveData((ItemSaveData)base.GetSaveData());
            saveData.hatType = hatType;
            return saveData;
        }
    }

}
