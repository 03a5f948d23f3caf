/*
 * Asset holding one animal type's visuals: face SVGs keyed by expression type, head, arm, leg and
 * body SVGs, the default hair style, a child flag, and offsets for placing glasses, hat and mouth.
 * AnimalPartsManager picks one of these by AnimalType.
 */
using System;
using System.Collections.Generic;
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    [CreateAssetMenu]
    public class AnimalSVGs : ScriptableObject
    {
        [Serializable]
        public class AnimalFace
        {
            public AnimalFaceType type;
            public SVGAsset SVG;
        }

        [SerializeField] private AnimalType animalType;
        [SerializeField] private List<AnimalFace> face;
        [Space( 10f )]
        [SerializeField] private SVGAsset head;
        [SerializeField] private AnimalHairType defaultHairType;
        [SerializeField] private SVGAsset arm;
        [SerializeField] private SVGAsset leg;
        [SerializeField] private SVGAsset body;
        [SerializeField] private bool isChild;
        [SerializeField] private float glassesOffset;
        [SerializeField] private float hatOffset;
        [SerializeField] private float mouthOffset;

        public AnimalType AnimalType { get { return animalType; } }

        public SVGAsset GetFace( AnimalFaceType faceType )
        {
            // Requires an entry for faceType: Find returns null when none matches, and reading SVG
            // from null throws. With duplicate types, the first entry is used.
            return face.Find( f => f.type == faceType ).SVG;
        }

        public SVGAsset GetBodyPart( AnimalPartType partType )
        {
            SVGAsset bodyPart = null;
            // Part types not handled below return null.
            switch( partType )
            {
                case AnimalPartType.Body:
                    bodyPart = body;
                    break;

                case AnimalPartType.Arm:
                    bodyPart = arm;
                    break;

                case AnimalPartType.Head:
                    bodyPart = head;
                    break;

                case AnimalPartType.Leg:
                    bodyPart = leg;
                    break;
            }
            return bodyPart;
        }

        public AnimalHairType DefaultHairType { get { return defaultHairType; } }

        public bool IsChild { get { return isChild; } }
        public float GlassesOffset { get { return glassesOffset; } }
        public float HatOffset { get { return hatOffset; } }
        public float MouthOffset { get { return mouthOffset; } }
    }
}
