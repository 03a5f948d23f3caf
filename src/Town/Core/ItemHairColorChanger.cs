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

        /// <summary>
        /// With the "as" cast, a save of another type gives null, and the next line throws.
        /// </summary>
        public override void ApplySaveData(SaveData data)
        {
            base.ApplySaveData(data);
            HairSpraySaveData rd = data as HairSpraySaveData;
            color = rd.sprayColor;
        }

        public override SaveData GetSaveData()
        {
            HairSpraySaveData rs = new HairSpraySaveData((ItemSaveData)base.GetSaveData());
            rs.sprayColor = color;
            return rs;
        }

    }
}
