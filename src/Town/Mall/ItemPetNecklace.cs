/*
 * Shows a pet necklace whose look is chosen by necklaceType, an index into PetVisualManager's
 * PetNecklaces list. UpdateVisual sets that SVG and sizes the box collider to it. This happens on
 * Initialize, in the editor on validate, and when save data is applied. GetSaveData stores the
 * type so it can be restored.
 */
using DRATEREX.Town.Core;
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
    public class ItemPetNecklace : ItemDraggable
    {
        [SerializeField]
        private SVGRenderer necklaceSVG;

        [SerializeField]
        [HideInInspector]
        private int necklaceType;
        public int NecklaceType
        {
            get
            {
                return necklaceType;
            }
            set
            {
                necklaceType = value;
            }
        }

        public override void Initialize()
        {
            base.Initialize();

            UpdateVisual();
        }

        /// <summary>
        /// Runs in the editor whenever a value changes. It only updates if the manager asset can be
        /// loaded.
        /// </summary>
        public void OnValidate()
        {
            if (PetVisualManager.Instance != null)
            {
                UpdateVisual();
            }
        }

        private void UpdateVisual()
        {
            // necklaceType must be a valid index into the list. A null entry leaves the current
            // graphics and collider unchanged.
            SVGAsset necklace = PetVisualManager.Instance.PetNecklaces[necklaceType];

            if (necklace != null)
            {
                necklaceSVG.vectorGraphics = necklace;

                BoxCollider2D boxCollider = GetComponent<BoxCollider2D>();

                if (boxCollider != null)
                {
                    // The collider is 10% wider and 30% taller than the SVG bounds and is raised
                    // by half the bounds height. For bounds of 2 by 1, the size is 2.2 by 1.3 with
                    // a y offset of 0.5.
                    Vector3 boundsSize = necklace.bounds.size;
                    boundsSize.x *= 1.1f;
                    boundsSize.y *= 1.3f;
                    boxCollider.size = boundsSize;

                    boxCollider.offset = new Vector2(0,(necklace.bounds.size.y / 2));
                }
            }
        }

        /// <summary>
        /// Always 0, so ActionAreaPetNecklace places the necklace right on its attach point.
        /// </summary>
        public float GetNecklaceAttachOffset()
        {
            return 0;
        }

        public override void ApplySaveData(SaveData data)
        {
            base.ApplySaveData(data);

            PetNecklaceSaveData necklaceData = data as PetNecklaceSaveData;

            necklaceType = necklaceData.necklaceType;
            UpdateVisual();
        }

        public override SaveData GetSaveData()
        {
            PetNecklaceSaveData data = new PetNecklaceSaveData(base.GetSaveData() as ItemSaveData);

            data.necklaceType = necklaceType;

            return data;
        }
    }
}
