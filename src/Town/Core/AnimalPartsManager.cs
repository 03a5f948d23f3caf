/*
 * Single shared asset, loaded on demand from a resources path, that collects every animal visual.
 * It holds body SVG sets per animal type, hair styles, hair colours, costumes, and lists of
 * glasses and hats. Static helpers forward to the instance. Type lookups scan their array and
 * return the first match; a missing body or hair entry logs an error and returns null, while a
 * missing costume returns null silently. Glasses and hats are fetched by list index.
 */
using System;
using System.Collections.Generic;
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    [CreateAssetMenu( fileName = "AnimalPartManager", menuName = "AnimalPartManager" )]
    public class AnimalPartsManager : ScriptableObject
    {
        private const string location = "Managers/AnimalVisualManagement/AnimalPartManager";
        private static AnimalPartsManager instance;

        [Header( "Bodies" )]
        [SerializeField] private AnimalSVGs[] animalSVGs;

        [Header( "Hair" )]
        [SerializeField] private AnimalHairData[] hairSVGs;
        [SerializeField] private AnimalHairColorData hairColors;

        [Header( "Costumes" )]
        [SerializeField] private AnimalCostume[] costumes;

        [Header( "Decorations" )]
        [SerializeField] private AnimalDecorationList animalGlassesList;
        [SerializeField] private AnimalDecorationList animalHatList;

        public static AnimalPartsManager Instance
        {
            get
            {
                if( instance == null )
                {
                    // Cached after the first load; if loading gives null, the next access tries
                    // again.
                    instance = ResourceManager.GetObject<AnimalPartsManager>( location );
                }
                return instance;
            }
        }

        public static AnimalSVGs GetSVG( AnimalType animalType )
        {
            return Instance.GetAnimalSVGs( animalType );
        }

        public AnimalSVGs GetAnimalSVGs( AnimalType animalType )
        {
            for( int i = 0; i < animalSVGs.Length; i++ )
            {
                if( animalSVGs[i].AnimalType == animalType )
                {
                    return animalSVGs[i];
                }
            }
            Debug.LogError( "You didn't assign Animal SVG of type: " + animalType );
            // Callers get null for an unassigned type and must check it.
            return null;
        }

        public static Color GetHairColor( AnimalHairColorType type )
        {
            return Instance.GetHairColorData( type );
        }

        public Color GetHairColorData( AnimalHairColorType type )
        {
            // Colour types with no entry come back white from AnimalHairColorData.GetColor.
            return hairColors.GetColor( type );
        }

        public AnimalHairData GetHairData( AnimalHairType hairType )
        {
            for( int i = 0; i < hairSVGs.Length; i++ )
            {
                if( hairSVGs[i].HairType == hairType )
                {
                    return hairSVGs[i];
                }
            }
            Debug.LogError( "You didn't assign hair data of type: " + hairType );
            return null;
        }

        public static AnimalCostume GetCostume( AnimalCostumeType costumeType )
        {
            return Instance.GetAnimalCostume( costumeType );
        }

        public AnimalCostume GetAnimalCostume( AnimalCostumeType costumeType )
        {
            for( int i = 0; i < costumes.Length; i++ )
            {
                if( costumes[i].CostumeType == costumeType )
                {
                    return costumes[i];
                }
            }
            return null;
        }

        public static List<SVGAsset> GetAllGlasses()
        {
            return Instance.animalGlassesList.Visuals;
        }

        public static SVGAsset GetGlasses( int index )
        {
            return Instance.GetAnimalGlasses( index );
        }

        public SVGAsset GetAnimalGlasses( int index )
        {
            // Out-of-range indexes, including negatives, give null rather than throwing.
            if( index >= 0 && index < animalGlassesList.Visuals.Count )
            {
                return animalGlassesList.Visuals[index];
            }
            return null;
        }

        public static List<SVGAsset> GetAllHats()
        {
            return Instance.animalHatList.Visuals;
        }

        /// <summary>
        /// True only when the index is in range and the hat entry there is not null;
        /// overrideCollider stays null when no override matches that index.
        /// </summary>
        public static bool TryGetHat( int index, out SVGAsset svg, out AnimalDecorationOverrideColldier overrideCollider )
        {
            return Instance.GetAnimalHat( index, out svg, out overrideCollider );
        }

        private bool GetAnimalHat( int index, out SVGAsset svg, out AnimalDecorationOverrideColldier overrideCollider )
        {
            svg = null;
            overrideCollider = null;
            if( index >= 0 && index < animalHatList.Visuals.Count )
            {
                svg = animalHatList.Visuals[index];
                // Overrides are matched by their Index field, not by their position in the list;
                // the first match wins.
                for( int i = 0; i < animalHatList.OverrideColliders.Count; i++ )
                {
                    if( animalHatList.OverrideColliders[i].Index == index )
                    {
                        overrideCollider = animalHatList.OverrideColliders[i];
                        break;
                    }
                }
            }
            // An in-range index pointing at a null entry also returns false.
            return svg != null;
        }
    }
}
