using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// An animal's hair. A hair colour changer held over it tints the hair a little each frame
    /// toward its colour; a hair cutter held over it long enough cuts the hair off. It takes no
    /// items, so whatever is dropped on it goes on to the areas below.
    /// </summary>
    public class ActionAreaChangeHair : ActionArea
    {
        /// <summary>
        /// A cut in progress is forgotten when the cutter has been away for this long.
        /// </summary>
        private const float CutPause = 0.25f;

        /// <summary>
        /// How long a hair cutter must be held over the hair to cut it.
        /// </summary>
        [SerializeField]
        private float cutDuration = 1f;

        private float cutProgress;
        private float lastCutTime = float.MinValue;

        /// <summary>
        /// The colour the hair is shown in: its own colour, or the default colour of its style
        /// when it has none.
        /// </summary>
        public Color GetHairColor()
        {
            AnimalVisual visual = GetVisual();
            if (visual == null) {
                return Color.white;
            }
            AnimalHairColorType colorType = visual.GetHairColor();
            if (colorType == default(AnimalHairColorType)) {
                AnimalHairType hairType = visual.GetHairType();
                if (hairType == default(AnimalHairType)) {
                    hairType = AnimalPartsManager.GetSVG(visual.GetAnimalType()).DefaultHairType;
                }
                AnimalHairData hairData = AnimalPartsManager.Instance.GetHairData(hairType);
                if (hairData == null) {
                    return Color.white;
                }
                colorType = hairData.DefaultColor;
            }
            return AnimalPartsManager.GetHairColor(colorType);
        }

        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            return false;
        }

        /// <summary>
        /// Only unwrapped hair tools work on the hair.
        /// </summary>
        public override bool CanItemTriggerHooverArea(ItemDraggable item)
        {
            return (item is ItemHairColorChanger || item is ItemHairCutter) && !item.IsWrapped() && base.CanItemTriggerArea(item);
        }

        public override void OnItemHovering(ItemDraggable item)
        {
            base.OnItemHovering(item);
            AnimalVisual visual = GetVisual();
            if (visual == null || item.IsWrapped()) {
                return;
            }
            ItemHairColorChanger colorChanger = item as ItemHairColorChanger;
            if (colorChanger != null) {
                visual.SetHairColor(colorChanger.Color);
            } else if (item is ItemHairCutter) {
                Cut(visual);
            }
        }

        private void Cut(AnimalVisual visual)
        {
            if (Time.time - lastCutTime > CutPause) {
                cutProgress = 0f;
            }
            lastCutTime = Time.time;
            cutProgress += Time.deltaTime;
            if (cutProgress >= cutDuration && visual.GetHairType() != AnimalHairType.Bald) {
                visual.SetHairType(AnimalHairType.Bald);
                visual.SetFace(AnimalFaceType.Happy, 1f);
            }
        }

        private AnimalVisual GetVisual()
        {
            Animal animal = owner as Animal;
            if (animal == null) {
                animal = GetComponentInParent<Animal>();
            }
            return animal != null ? animal.AnimalVisual : null;
        }
    }
}
