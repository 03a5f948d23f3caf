/*
 * A photobooth that shows one background from a list and moves to the next on each touch, wrapping
 * back to the first after the last. The chosen index is saved and restored through PhotoboothData.
 * Loading runs through the same SetBackground as a touch.
 */
using System.Collections.Generic;
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall
{
    public class MallFloor3Photobooth : SaveableObjectStatic
    {
        #region Properties & Variables

        [SerializeField]
        private List<GameObject> backgrounds;

        private int currentIndex;

        #endregion

        #region Public Methods

        public override void ApplySaveData(SaveData data)
        {
            base.ApplySaveData(data);
            // The cast assumes the data came from this class's GetSaveData; any other SaveData
            // type would throw here.
            var photoboothData = (PhotoboothData)data;
            SetBackground(photoboothData.index);
        }

        public override SaveData GetSaveData()
        {
            var photo = new PhotoboothData(base.GetSaveData());
            photo.index = currentIndex;
            return photo;
        }

        public void OnTouch()
        {
            // With 3 backgrounds, a touch at index 2 moves to 3, which is reset to 0.
            currentIndex++;
            if (currentIndex >= backgrounds.Count)
            {
                currentIndex = 0;
            }
            SetBackground(currentIndex);
        }

        #endregion

        #region Private Action

        /// <summary>
        /// Activates only the object at index and deactivates the rest; an index outside the list
        /// leaves every background hidden. The lever sound plays on load as well as on touch.
        /// </summary>
        private void SetBackground(int index)
        {
            currentIndex = index;
            for (int i = 0; i < backgrounds.Count; i++)
            {
                backgrounds[i].SetActive(i == index);
            }

            LocalSceneManager.Instance.SoundPlayer.Play("General_Lever_On");
        }

        #endregion
    }

    /// <summary>
    /// Save record that copies the base identifiers and adds the selected background index.
    /// </summary>
    public class PhotoboothData : SaveData
    {
        public int index;

        public PhotoboothData(SaveData baseData)
        {
            UniqueId = baseData.UniqueId;
            DefaultLocationId = baseData.DefaultLocationId;
        }
    }
}
