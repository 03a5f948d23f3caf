/*
 * Describes a draggable item that carries an AnimalHairColorType. That colour is written to and
 * read from HairSpraySaveData on top of the base item save data.
 */
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class ItemHairColorChanger : ItemDraggable
    {
        [SerializeField]
        protected AnimalHairColorType color;


        #region Public Properties
        public AnimalHairColorType Color => color;
        #endregion Public Properties

        public override void ApplySaveData(SaveData data)
        {
            base.ApplySaveData(data);
            HairSpraySaveData saveData = data as HairSpraySaveData;
            // The colour is read after the base data is applied.
            color = saveData.sprayColor;
        }

        public override SaveData GetSaveData()
        {
            HairSpraySaveData saveData = new HairSpraySaveData((ItemSaveData)base.GetSaveData());
            saveData.sprayColor = color;
            return saveData;
        }

    }
}
