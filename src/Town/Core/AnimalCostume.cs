/*
 * Holds one costume's SVG pieces (body, arm, leg, folded and unfolded) and a hanger height, keyed
 * by a costume type. GetBodyPart maps a limb part type to the matching asset.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
    [CreateAssetMenu]
    public class AnimalCostume : ScriptableObject
    {
        public AnimalCostumeType CostumeType { get { return costumeType; } }

        [SerializeField]
        AnimalCostumeType costumeType;
        [SerializeField]
        SVGImporter.SVGAsset body;
        [SerializeField]
        SVGImporter.SVGAsset leg;
        [SerializeField]
        SVGImporter.SVGAsset arm;
        [SerializeField]
        SVGImporter.SVGAsset folded;
        [SerializeField]
        SVGImporter.SVGAsset unfolded;
        [SerializeField]
        float hangerHeight;

        /// <summary>
        /// Returns null for Head, after logging an error, and for any part type not listed in the
        /// switch, so callers have to handle a null asset.
        /// </summary>
        public SVGImporter.SVGAsset GetBodyPart(AnimalPartType partType)
        {
            SVGImporter.SVGAsset returnAsset = null;
            switch (partType)
            {
                case AnimalPartType.Body:
                    returnAsset = body;
                    break;
                case AnimalPartType.Arm:
                    returnAsset = arm;
                    break;
                case AnimalPartType.Head:
                    Debug.LogError("Head is not a part of costume!");
                    break;
                case AnimalPartType.Leg:
                    returnAsset = leg;
                    break;
                default:
                    break;
            }
            return returnAsset;
        }

        public SVGImporter.SVGAsset GetFoldedSVG()
        {
            return folded;
        }
        public SVGImporter.SVGAsset GetUnfoldedSVG()
        {
            return unfolded;
        }

        public float GetHangerHeight()
        {
            return hangerHeight;
        }
    }
}
