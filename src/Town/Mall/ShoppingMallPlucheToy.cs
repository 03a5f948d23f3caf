/*
 * Maps each pluche toy type to an SVG through a table asset, loaded from resources at
 * "Managers/PlucheToyManager" on first use and cached. A toy item shows the SVG for its type,
 * refreshed on editor validation and after loading save data, and writes its type into a
 * PlucheToySaveData built from the base item data. When wrapped, a toy detaches from the last area
 * it attached to and at once triggers that area again with itself.
 */
using DRATEREX.Town.Core;
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
    [CreateAssetMenu]
    public class PlucheToyManager : ScriptableObject
    {
        private static PlucheToyManager instance;
        [SerializeField] private PlucheSVG[] plucheSVGs;

        public static PlucheToyManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = ResourceManager.GetObject<PlucheToyManager>("Managers/PlucheToyManager");
                }

                return instance;
            }
        }

        public static PlucheSVG GetVisual(PlucheToyType type)
        {
            // Linear scan returning the first match, so duplicate types after it are ignored; no
            // match returns a default struct whose svg is null.
            for (int i = 0; i < Instance.plucheSVGs.Length; i++)
            {
                if (Instance.plucheSVGs[i].plucheType == type)
                {
                    return Instance.plucheSVGs[i];
                }
            }

            return new PlucheSVG();
        }

        [System.Serializable]
        public struct PlucheSVG
        {
            public PlucheToyType plucheType;
            public SVGAsset svg;
        }
    }

    public class ItemPlucheToy : ItemDraggable
    {
        [SerializeField] private PlucheToyType plucheType;
        [SerializeField] private SVGRenderer visual;
        private ActionArea actionArea;

        public override void OnAttachedToArea(ActionArea area)
        {
            base.OnAttachedToArea(area);

            actionArea = area;
        }

        protected override void OnWrapEffectToggled(bool wrapped, bool fromSaveData)
        {
            base.OnWrapEffectToggled(wrapped, fromSaveData);

            if (wrapped)
            {
                // actionArea must be an ActionAreaAttach for the interrupt cast.
                if (actionArea != null)
                {
                    (actionArea as ActionAreaAttach).InterruptAction(this);
                    actionArea.TriggerAction(this);
                }
            }
        }

        public void OnValidate()
        {
            UpdateVisual();
        }

        private void UpdateVisual()
        {
            visual.vectorGraphics = PlucheToyManager.GetVisual(plucheType).svg;
        }

        public override void ApplySaveData(SaveData data)
        {
            base.ApplySaveData(data);

            // data must be a PlucheToySaveData; this direct cast throws on any other type.
            PlucheToySaveData saveItem = (PlucheToySaveData)data;

            plucheType = saveItem.plucheType;
            UpdateVisual();
        }

        public override SaveData GetSaveData()
        {
            PlucheToySaveData saveData = new PlucheToySaveData((ItemSaveData)base.GetSaveData());
            saveData.plucheType = plucheType;
            return saveData;
        }
    }

    public class PlucheToySaveData : ItemSaveData
    {
        public PlucheToyType plucheType;
        
        /// <summary>
        /// Copies the identity, location and position fields from the base item data.
        /// </summary>
        public PlucheToySaveData(ItemSaveData baseData) : base(baseData)
        {
            this.UniqueId = baseData.UniqueId;
            this.ItemId = baseData.ItemId;
            this.LocationId = baseData.LocationId;
            this.DefaultLocationId = baseData.DefaultLocationId;
            this.Position = baseData.Position;
        }
    }
}
