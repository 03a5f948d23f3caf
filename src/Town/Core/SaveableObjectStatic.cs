/*
 * Gives scene-placed saveable objects a stable unique id, drawn from the SceneUidHelper for the
 * current location. The id is drawn once, when the save data has none, or again on demand from the
 * inspector. It is copied both into SaveData and into the serialized staticDataID. New save data
 * records start with that stored id.
 */
using UnityEngine;
using EasyEditor;

namespace DRATEREX.Town.Core
{
    /****************************************************************************************************************************************
     * Saveable object static is for objects included in Scene Prefabs or that were created at the Scene Editor time
     ***************************************************************************************************************************************/
    public class SaveableObjectStatic : SaveableObject
    {
        /*****************************
         * Editor only visible members
         *****************************/

        [Inspector(group = "Save data")]
        [Message(text = "Select to save and load custom static object data.")]
        [SerializeField]
        private bool saveCustomData; // Flag if the object really could save any custom data
        /// <summary>
        /// Supplies the per-location ids and must be assigned before RefreshStaticID draws one.
        /// </summary>
        [ReadOnly]
        [SerializeField]
        protected SceneUidHelper uidHelper;
        [ReadOnly]
        [SerializeField]
        private string staticDataID = string.Empty; 

        public override void Initialize()
        {
            base.Initialize();           
            // Runs after base.Initialize; an id already present in SaveData is kept.
            RefreshStaticID();
        }

        public bool MarkedForSaving()
        {
            return saveCustomData;
        }

        [Inspector(group = "General")]
        public void NewStaticID()
        {
            // Draws a fresh id even when the object already has one.
            RefreshStaticID(true);
        }

        public virtual void RefreshStaticID(bool forceOverwrite = false)
        {
            // Without forcing, an object that already has an id keeps it, so repeated
            // initialization does not change it.
            if (forceOverwrite || string.IsNullOrEmpty(SaveData.UniqueId))
            {

                staticDataID =  uidHelper.GetUid(LocationTypeHelper.GetCurrentLocationId());

                this.SaveData.UniqueId = staticDataID;
            }
        }


        /*********************
         * Saving system
         *********************/

        protected override SaveData NewSaveData()
        {
            SaveData saveData = new SaveData();
            // If no id has been drawn yet, staticDataID is still its empty default.
            saveData.UniqueId = staticDataID;

            return saveData;
        }

        public override void ApplySaveData(SaveData data)
        {
            base.ApplySaveData(data);
        }

    }
}
