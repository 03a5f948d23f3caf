/*
 * Defines a per-pet-type asset of SVG graphics and placement numbers. It holds face graphics keyed
 * by face type, head, body and poop graphics, local Y offsets for the hat, glasses, neck and mouth
 * attach points, and a full local position for the poop hole. PetVisualManager looks up the asset
 * by PetType. PetVisual reads its graphics and applies its offsets to the pet's attach points.
 */
using SVGImporter;
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
    [CreateAssetMenu]
    public class PetSVGs : ScriptableObject
    {
        [SerializeField]
        private ItemPetType petType;

        [System.Serializable]
        public class PetFace
        {
            public ItemPetFaceType type;
            public SVGAsset SVG;
        }
        [SerializeField]
        private List<PetFace> face;

        [Space(10)]
        [SerializeField]
        private SVGAsset head;
        [SerializeField]
        private SVGAsset body;
        [SerializeField]
        private SVGAsset poop;

        [SerializeField]
        private float hatOffset;
        [SerializeField]
        private float glassesOffset;
        [SerializeField]
        private float neckOffset;
        [SerializeField]
        private float mouthOffset;

        [SerializeField]
        private Vector3 poopHoleOffset;
        public ItemPetType PetType
        {
            get
            {
                return petType;
            }
        }

        public SVGAsset GetFace(ItemPetFaceType faceType)
        {
            // Returns the SVG of the first entry whose type matches.
            return face.Find(f => f.type == faceType).SVG;
        }

        public SVGAsset GetPoop()
        {
            return poop;
        }

        /// <summary>
        /// Only Head and Body are mapped. Any other part returns null.
        /// </summary>
        public SVGAsset GetBodyPart(ItemPetBodyPart partType)
        {
        	SVGAsset part = null;
            switch (partType)
            {
                case ItemPetBodyPart.Head:
                    part = head;
                    break;
                case ItemPetBodyPart.Body:
                    part = body;
                    break;
            }
            return part;
        }

        /// <summary>
        /// The offset properties are local Y values that PetVisual writes onto its attach point
        /// transforms.
        /// </summary>
        public float HatOffset
        {
            get
            {
                return hatOffset;
            }
        }
        public float GlassesOffset
        {
            get
            {
                return glassesOffset;
            }
        }
        public float NeckOffset
        {
            get
            {
                return neckOffset;
            }
        }
        public float MouthOffset
        {
            get
            {
                return mouthOffset;
            }
        }
        public Vector3 PoopHoleOffset
        {
            get
            {
                return poopHoleOffset;
            }
        }
    }
}
