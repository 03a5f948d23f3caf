/*
 * Models a drinkable container that is either empty or filled with a coloured liquid drawn by
 * liquidSVG. The liquid is shown only while the drink is full and not wrapped. Fill works only on
 * an empty container, and Consume works only on a full and consumable one. Containers that are not
 * consumable can be tilted through rotateTransform while Rotate keeps being called, and they ease
 * back otherwise. Emptiness and colour are saved and restored through Fill.
 */
using DPCommon;
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Cups, can.
    /// </summary>
    public class ItemDrinkable : ItemDraggable
    {
        [SerializeField]
        private bool isEmpty = false;


        [SerializeField]
        protected SVGRenderer liquidSVG;

        [SerializeField]
        private Color liquidColor;

        [SerializeField]
        private Transform rotateTransform;
        [SerializeField]
        private Vector3 rotateEularAngle;
        /// <summary>
        /// The angle applied to rotateTransform. Rotate moves it toward rotateEularAngle, and
        /// Update moves it back toward zero.
        /// </summary>
        private Vector3 targetEularAngle;


        private bool isRotating = false;

        [SerializeField]
        bool isConsumable = true;
        public bool IsConsumable => isConsumable;
        public Color LiquidColor => liquidColor;

        public bool IsEmpty => isEmpty;
        public override void Initialize()
        {
            base.Initialize();
            // Used to be full by default
            if (isEmpty == false)
            {
                // Marking the drink empty first lets Fill pass its empty check and show the
                // serialized liquidColor without a sound. A drink set empty in the inspector stays
                // empty.
                isEmpty = true;
                Fill(liquidColor, false);
            }
        }

        /// <summary>
        /// Hides the liquid and leaves the container empty after the base reset.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            if (liquidSVG != null)
            {
                liquidSVG.enabled = false;
            }
            isEmpty = true;
        }
        protected override void OnWrapEffectToggled(bool wrapped, bool fromSaveData)
        {
            base.OnWrapEffectToggled(wrapped, fromSaveData);
            if (liquidSVG != null)
            {
                // While wrapped the liquid mesh is always hidden. Unwrapped, it shows only when
                // the drink is full.
                if (IsWrapped())
                {
                    liquidSVG.meshRenderer.enabled = false;
                }
                else
                {
                    liquidSVG.meshRenderer.enabled = !isEmpty;
                }
            }
        }
        /// <summary>
        /// Returns false, changing nothing, for a drink that is empty or not consumable. Otherwise
        /// the liquid is hidden and the drink marked empty.
        /// </summary>
        public bool Consume()
        {
            // Can not consume empty item
            if (isConsumable == false || isEmpty == true) return false;

            if (liquidSVG != null)
            {
                liquidSVG.enabled = false;
            }

            isEmpty = true;
            return true;
        }

        /// <summary>
        /// Only an empty container accepts liquid. A full one returns false and keeps its colour.
        /// The renderer is enabled only when the item is not wrapped.
        /// </summary>
        public bool Fill(Color color, bool playSound = true)
        {
            if (isEmpty == true)
            {
                liquidColor = color;
                if (liquidSVG != null)
                {
                    liquidSVG.color = color;
                    liquidSVG.enabled = !IsWrapped();
                    liquidSVG.meshRenderer.enabled = !IsWrapped();
                }
                isEmpty = false;
                if (playSound)
                {
                    ItemSoundManager.Instance.PlayGeneralFillDrinkable(transform);
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Base data is applied first. An empty save hides the liquid, as Consume does, for a
        /// drink that can't be consumed too. A full save is forced to empty so that Fill always
        /// applies the saved colour.
        /// </summary>
        public override void ApplySaveData(SaveData data)
        {
            base.ApplySaveData(data);

            DrinkableSaveData saveData = (DrinkableSaveData)data;
            if (saveData.isEmpty)
            {
                if (liquidSVG != null)
                {
                    liquidSVG.enabled = false;
                }
                isEmpty = true;
            }
            else
            {
                isEmpty = true;
                Fill(saveData.liquidColor, false);
            }
        }

        public override SaveData GetSaveData()
        {
            DrinkableSaveData saveData = new DrinkableSaveData((ItemSaveData)base.GetSaveData());
            saveData.isEmpty = isEmpty;
            saveData.liquidColor = liquidColor;
            return saveData;
        }

        /// <summary>
        /// Moves the target by at most 360 * deltaTime degrees per call, about 6 degrees per frame
        /// at 60 fps. The flag it sets stops Update from easing the angle back.
        /// </summary>
        public void Rotate()
        {
            isRotating = true;
            targetEularAngle = Vector3.MoveTowards(targetEularAngle, rotateEularAngle, 360 * Time.deltaTime);
        }

        /// <summary>
        /// Only containers that are not consumable and have a rotateTransform are tilted. When
        /// Rotate was not called, the angle returns toward zero at 180 degrees per second. Clearing
        /// isRotating every frame means Rotate must be called each frame to hold the tilt.
        /// </summary>
        private void Update()
        {
            if (!isConsumable && rotateTransform != null)
            {
                if (!isRotating)
                {
                    targetEularAngle = Vector3.MoveTowards(targetEularAngle, Vector3.zero, 180 * Time.deltaTime);
                }
                rotateTransform.localEulerAngles = targetEularAngle;
            }
            isRotating = false;
        }

    }
}
