// The pets' looks (Managers/PetVisualManager): each pet's faces, head, body and poop, and where
// on it a hat, glasses, a necklace and food go; and the necklaces.
using System.Collections.Generic;
using System.Linq;
using DRATEREX.Town.Mall;
using SVGImporter;
using UnityEngine;

namespace Example {
    public static partial class Assets {
        /// <summary>The pets' sizes by kind: body width and height, head width and height.</summary>
        private static (float bodyWidth, float bodyHeight, float headWidth, float headHeight) PetSize(ItemPetType type) {
            switch ((int)type / 10) {
                case 0: return (0.7f, 0.6f, 0.55f, 0.5f);   // birds
                case 1: return (1.1f, 0.7f, 0.8f, 0.7f);    // cats
                case 2: return (1.3f, 0.8f, 0.9f, 0.8f);    // dogs
                case 3: return (0.6f, 0.45f, 0.45f, 0.4f);  // hamsters
                default: return (1.4f, 0.4f, 0.5f, 0.35f);  // lizards
            }
        }

        private static PetSVGs BuildPetSVGs(ItemPetType type) {
            PetSVGs svgs = ScriptableObject.CreateInstance<PetSVGs>();
            svgs.name = "PetSVGs_" + type;
            var size = PetSize(type);
            List<PetSVGs.PetFace> faces = EnumValues<ItemPetFaceType>()
                .Select(face => new PetSVGs.PetFace { type = face, SVG = Vector("Pet_" + type + "_Face_" + face, size.headWidth * 0.7f, size.headHeight * 0.5f) })
                .ToList();
            Kit.Set(svgs,
                ("petType", type),
                ("face", faces),
                ("head", Vector("Pet_" + type + "_Head", size.headWidth, size.headHeight)),
                ("body", VectorOnGround("Pet_" + type + "_Body", size.bodyWidth, size.bodyHeight)),
                ("poop", VectorOnGround("Pet_" + type + "_Poop", size.bodyWidth * 0.25f, size.bodyWidth * 0.2f)),
                ("hatOffset", size.headHeight * 0.45f),
                ("glassesOffset", size.headHeight * 0.1f),
                ("neckOffset", -size.headHeight * 0.5f),
                ("mouthOffset", -size.headHeight * 0.25f),
                ("poopHoleOffset", new Vector3(-size.bodyWidth * 0.45f, size.bodyHeight * 0.3f, 0)));
            return svgs;
        }

        private static readonly string[] Necklaces = { "RedCollar", "BlueCollar", "Bow", "Bell", "Pearls", "Bandana" };

        private static ScriptableObject BuildPetVisualManager() {
            PetVisualManager manager = ScriptableObject.CreateInstance<PetVisualManager>();
            manager.name = "PetVisualManager";
            Kit.Set(manager,
                ("petSVGs", EnumValues<ItemPetType>().Select(BuildPetSVGs).ToArray()),
                ("petNecklaces", Necklaces.Select(n => Vector("PetNecklace_" + n, 0.7f, 0.25f)).ToList<SVGAsset>()));
            return manager;
        }

        private static void RegisterPetItems() {
        }
    }
}
