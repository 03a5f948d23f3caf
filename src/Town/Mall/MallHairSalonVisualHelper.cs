/*
 * Builds random animal portraits for the salon TV from head, face, hair and background SVG
 * renderers. Setup caches the values of four enums. ChangeVisualRandomly then picks an animal,
 * hairstyle, hair color and background, and each pick avoids the index used last time when its
 * table has more than one entry. Setup must run first, because ChangeVisualRandomly reads the
 * cached arrays.
 */
using UnityEngine;
using SVGImporter;
using DRATEREX.Town.Core;
using DPCommon;

namespace DRATEREX.Town.Mall
{
    public class MallHairSalonVisualHelper : MonoBehaviour
    {
        [SerializeField]
        private SVGRenderer head;

        [SerializeField]
        private SVGRenderer face;

        [SerializeField]
        private SVGRenderer frontHair;

        [SerializeField]
        private SVGRenderer rearHair;

        [SerializeField]
        private SVGRenderer background;

        [SerializeField]
        private SVGAsset[] backgroundAssets;

        private AnimalType[] animalTypes;
        private AnimalFaceType[] faceTypes;
        private AnimalHairType[] hairTypes;
        private AnimalHairColorType[] colorTypes;

        /// <summary>
        /// -1 means nothing has been chosen yet, so the first pick from each table can land on any
        /// index.
        /// </summary>
        private int currentAnimalIndex = -1;
        private int currentHairIndex = -1;
        private int currentColorIndex = -1;
        private int currentBackgroundIndex = -1;

        public void Setup()
        {
            animalTypes = System.Enum.GetValues(typeof(AnimalType)) as AnimalType[];
            faceTypes = System.Enum.GetValues(typeof(AnimalFaceType)) as AnimalFaceType[];
            hairTypes = System.Enum.GetValues(typeof(AnimalHairType)) as AnimalHairType[];
            colorTypes = System.Enum.GetValues(typeof(AnimalHairColorType)) as AnimalHairColorType[];
        }

        public void ChangeVisualRandomly()
        {
            // Starting at AdultElephant forces at least one roll, and rolls repeat until another
            // type comes up, so AdultElephant is never shown.
            AnimalType animalType = AnimalType.AdultElephant;
            while (animalType == AnimalType.AdultElephant)
            {
                animalType = GetRandomAssetType(ref currentAnimalIndex, animalTypes);
            }

            AnimalSVGs animalSvgData = AnimalPartsManager.GetSVG(animalType);
            if (animalSvgData != null)
            {
                head.vectorGraphics = animalSvgData.GetBodyPart(AnimalPartType.Head);

                // A fresh -1 index is used each time. The face roll doesn't affect what is drawn,
                // because the Normal face is always set.
                int faceIndex = -1;
                AnimalFaceType faceType = GetRandomAssetType(ref faceIndex, faceTypes);
                //do not change face due to z-position
                face.vectorGraphics = animalSvgData.GetFace(AnimalFaceType.Normal);
            }

            AnimalHairType hairType = GetRandomAssetType(ref currentHairIndex, hairTypes);
            //do not allow no-hair
            if(hairType == AnimalHairType.Default && animalSvgData != null)
            {
                hairType = animalSvgData.DefaultHairType;
            }
            var hairData = AnimalPartsManager.Instance.GetHairData(hairType);
            if (hairData != null)
            {
                frontHair.vectorGraphics = hairData.FrontHairSVG;
                rearHair.vectorGraphics = hairData.BackHairSVG;
                // Front hair's local Y comes from this style's height for the chosen animal type.
                frontHair.transform.localPosition = frontHair.transform.localPosition.CopyChangeY(hairData.GetFrontHairHeight(animalType));
            }

            AnimalHairColorType hairColorType = GetRandomAssetType(ref currentColorIndex, colorTypes);
            Color color = AnimalPartsManager.Instance.GetHairColorData(hairColorType);
            frontHair.color = color;
            rearHair.color = color;

            // The background uses the same no-repeat pick over the serialized backgroundAssets.
            background.vectorGraphics = GetRandomAssetType(ref currentBackgroundIndex, backgroundAssets);
        }

        private T GetRandomAssetType<T>(ref int currentIndex, T[] table)
        {
            currentIndex = GetRandomIndex(currentIndex, table.Length);
            return table[currentIndex];
        }

        private int GetRandomIndex(int currentIndex, int tableLength)
        {
            int newIndex = 0;
            do
            {
                // Integer Random.Range excludes its upper bound, giving 0 to tableLength-1. With 4
                // entries and a current index of 2, for example, any roll of 2 is retried. With
                // one entry the loop exits at once, and 0 repeats.
                newIndex = Random.Range(0, tableLength);
            }
            while (newIndex == currentIndex && tableLength > 1);

            return newIndex;
        }
    }
}
