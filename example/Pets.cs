// The pets' looks (Managers/PetVisualManager): each pet's faces, head, body and poop, and where
// on it a hat, glasses, a necklace and food go; and the necklaces.
using System.Collections.Generic;
using System.Linq;
using DPCommon;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using SVGImporter;
using TypeReferences;
using UnityEngine;

namespace Example {
    public static partial class Assets {
        /// <summary>The pets' sizes by kind: body width and height, head width and height.</summary>
        private static (float bodyWidth, float bodyHeight, float headWidth, float headHeight) PetSize(ItemPetType type) {
            switch ((int)type / 10) {
                case 0: return (0.7f, 0.9f, 0.55f, 0.5f);   // birds
                case 1: return (1.1f, 0.95f, 0.8f, 0.7f);   // cats
                case 2: return (1.3f, 1.0f, 0.9f, 0.8f);    // dogs
                case 3: return (0.7f, 0.8f, 0.5f, 0.45f);   // hamsters
                default: return (1.4f, 0.8f, 0.5f, 0.4f);   // lizards
            }
        }

        private static SVGAsset PetPoopArt(ItemPetType type) =>
            VectorOnGround("Pet_" + type + "_Poop", PetSize(type).bodyWidth * 0.25f, PetSize(type).bodyWidth * 0.2f);

        private static SVGAsset NecklaceArt(string necklace) => VectorOnGround("PetNecklace_" + necklace, 0.7f, 0.25f);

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
                ("poop", PetPoopArt(type)),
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
                ("petNecklaces", Necklaces.Select(NecklaceArt).ToList()));
            return manager;
        }

        public const int PetItemId = (int)Games.Mall + (int)MallScenes.PetStore + (int)MallPetStoreItems.Pet;
        public const int PetPoopItemId = (int)Games.Mall + (int)MallScenes.PetStore + (int)MallPetStoreItems.PetPoop;
        public const int PetNecklaceItemId = (int)Games.Mall + (int)MallScenes.PetStore + (int)MallPetStoreItems.PetNecklace;

        private static void RegisterPetItems() {
            Item(PetItemId, BuildPet);
            Item(PetPoopItemId, BuildPetPoop);
            Item(PetNecklaceItemId, BuildPetNecklace);
        }

        /// <summary>
        /// The pet shop's pet (20501), a Cat01 until its save data says which: body and head, the
        /// places on its head for a hat, glasses and food, a neck for a necklace, and the hole its
        /// poop comes out of. Its head drops when it sleeps.
        /// </summary>
        private static ItemDraggable BuildPet() {
            ItemPet pet = NewItem<ItemPet>("Pet", PetItemId, ItemDraggableSize.ItemSmall, 1.4f, 1.5f);
            Transform t = pet.transform;
            SVGRenderer body = VectorChild(t, "Body", null, 0);
            GameObject head = Kit.Go("Head", t, 0.3f, 1.03f);
            SVGRenderer headArt = VectorChild(head.transform, "HeadArt", null, 1);
            SVGRenderer face = VectorChild(head.transform, "Face", null, 2);

            Transform hatPoint = Kit.Go("HatPoint", head.transform, 0, 0.3f).transform;
            Transform glassesPoint = Kit.Go("GlassesPoint", head.transform, 0, 0.07f).transform;
            Transform neckPoint = Kit.Go("NeckPoint", head.transform, 0, -0.35f).transform;
            Transform mouthPoint = Kit.Go("MouthPoint", head.transform, 0, -0.18f).transform;
            Transform poopHole = Kit.Go("PoopHole", t, -0.55f, 0.3f).transform;

            ActionAreaHat hat = Slot<ActionAreaHat>(hatPoint, "HatArea", pet, 0.9f, 0.5f, 0.2f);
            ActionAreaGlasses glasses = Slot<ActionAreaGlasses>(glassesPoint, "GlassesArea", pet, 0.8f, 0.35f);
            ActionAreaPetNecklace necklace = Kit.Set(Slot<ActionAreaPetNecklace>(neckPoint, "NecklaceArea", pet, 0.8f, 0.35f),
                ("acceptedItemTypes", new List<ClassTypeReference> { typeof(ItemPetNecklace) }));
            ActionAreaPetMouth mouth = Slot<ActionAreaPetMouth>(mouthPoint, "MouthArea", pet, 0.5f, 0.35f);
            Kit.Set(mouth, ("drinkEffect", Effect(mouthPoint, "DrinkEffect", 0f)), ("happyFaceDuration", 1f));

            Kit.Add<PetVisual>(pet.gameObject,
                ("petType", ItemPetType.Cat01),
                ("head", headArt), ("body", body), ("face", face),
                ("hatAttachPointTransform", hatPoint), ("glassAttachPointTransform", glassesPoint),
                ("neckAttachPointTransform", neckPoint), ("mouthAttachPointTransform", mouthPoint),
                ("poopAttachPointTransform", poopHole),
                ("headTransform", head.transform),
                ("sleepParticle", Effect(head.transform, "SleepParticle", 0f, 0.5f, 0.4f)));

            // The pets' voices, named as the pet plays them; they join the scene's item sounds.
            SoundInfo bird = Sound("Pet_Bird_Chirp", 0.6f), cat = Sound("Pet_Cat_Meow", 0.8f), lizard = Sound("Pet_Lizard_Slurp", 0.5f),
                dog = Sound("Pet_Dog_Bark", 0.5f), hamster = Sound("Pet_Gerbil_Squeak", 0.4f), purr = Sound("Pet_Cat_Pur", 1.5f);
            HoldAt(pet, 0, 0.6f);
            Rotations(pet, (ItemRotationType.LeftHand, 0f), (ItemRotationType.RightHand, 0f));
            Kit.Set(pet,
                ("petVisual", pet.GetComponent<PetVisual>()),
                ("poopHole", poopHole),
                ("petMouth", mouth),
                ("BirdOnDragSound", bird), ("CatOnDragSound", cat), ("LizzardOnDragSound", lizard),
                ("DogOnDragSound", dog), ("HamsterOnDragSound", hamster),
                ("customSounds", new List<SoundInfo> { bird, cat, lizard, dog, hamster, purr }),
                ("canCook", false),
                ("ownedAreas", new List<ActionArea> { hat, glasses, necklace, mouth }),
                ("sortedRendererController", SortedArt(pet.gameObject, body, headArt, face)));
            return pet;
        }

        /// <summary>
        /// The pet's poop (20502): the pet's own kind of it, a smell while it lies around, and a
        /// puff when tapped away. It is saved switched off: the pet keeps a pool of them and
        /// switches one on when it poops.
        /// </summary>
        private static ItemDraggable BuildPetPoop() {
            ItemPetPoop poop = NewItem<ItemPetPoop>("PetPoop", PetPoopItemId, ItemDraggableSize.ItemSmall, 0.35f, 0.3f);
            SVGRenderer visual = VectorChild(poop.transform, "Visual", PetPoopArt(ItemPetType.Cat01), 0);
            Kit.Set(poop,
                ("poopSVG", visual),
                ("poofParticle", Effect(poop.transform, "PoofParticle", 0.8f, 0, 0.15f)),
                ("smellyEffect", Effect(poop.transform, "SmellyEffect", 0f, 0, 0.4f)),
                ("scaleUpOnDrag", false),
                ("canCook", false),
                ("sortedRendererController", SortedArt(poop.gameObject, visual)));
            // Poop waits in the pet's pool, switched off, until the pet lets it out.
            poop.gameObject.SetActive(false);
            return poop;
        }

        /// <summary>A necklace for a pet (20503), of the pet visual manager's necklaces at its index.</summary>
        private static ItemDraggable BuildPetNecklace() {
            SVGAsset picture = NecklaceArt(Necklaces[0]);
            ItemPetNecklace necklace = NewItem<ItemPetNecklace>("PetNecklace", PetNecklaceItemId, ItemDraggableSize.ItemSmall, 0.77f, 0.33f);
            SVGRenderer visual = VectorChild(necklace.transform, "Visual", picture, 0);
            HoldAt(necklace, 0.3f, 0.1f);
            Kit.Set(necklace,
                ("necklaceSVG", visual),
                ("necklaceType", 0),
                ("canCook", false),
                ("sortedRendererController", SortedArt(necklace.gameObject, visual)));
            return necklace;
        }
    }
}
