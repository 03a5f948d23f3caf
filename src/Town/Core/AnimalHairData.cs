/*
 * Asset describing one hair style: its type, front and back SVGs, default colour, and the heights
 * used to place a hat above it. The front hair height can be set per animal type, and the hat
 * height adds that per-animal height to a shared base.
 */
using UnityEngine;
using UnityEngine.UI; 
using System;
using EasyEditor;

namespace DRATEREX.Town.Core
{
    [CreateAssetMenu]
    public class AnimalHairData : ScriptableObject
    {
        [Serializable]
        public struct CustomHairHeightData
        {
            public AnimalType animal;
            public float height;
        }

        [SerializeField] private AnimalHairType hairType;

        [SerializeField] private SVGImporter.SVGAsset frontHairSVG;
        [SerializeField] private SVGImporter.SVGAsset backHairSVG;

        [SerializeField] private AnimalHairColorType defaultColor;

        [SerializeField] private float hatHeight;

        /// <summary>
        /// Only controls whether the list below is shown in the editor; GetFrontHairHeight reads
        /// the list whether or not this flag is set.
        /// </summary>
        [SerializeField] private bool customFrontHairHeight;
        [Visibility( "customFrontHairHeight", true )]
        [SerializeField] private CustomHairHeightData[] customFrontHairHeights;

        public AnimalHairType HairType { get { return hairType; } } 
        public AnimalHairColorType DefaultColor { get { return defaultColor; } }
        public SVGImporter.SVGAsset FrontHairSVG { get { return frontHairSVG; } }
        public SVGImporter.SVGAsset BackHairSVG { get { return backHairSVG; } }

        public float GetFrontHairHeight( AnimalType animalType )
        {
            // Animal types without an entry, or a null list, give 0; the first matching entry
            // wins.
            float height = 0f;
            if( customFrontHairHeights != null )
            {
                for( int i = 0; i < customFrontHairHeights.Length; i++ )
                {
                    if( customFrontHairHeights[i].animal == animalType )
                    {
                        height = customFrontHairHeights[i].height;
                        break;
                    }
                }
            }
            return height;
        }

        public float GetHatHeight( AnimalType animalType )
        {
            // With hatHeight 1.5 and a custom front height of 0.3 for this animal, the result is
            // 1.8.
            return hatHeight + GetFrontHairHeight( animalType );
        }
    }
}
