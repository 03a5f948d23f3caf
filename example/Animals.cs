// The animals' looks (Managers/AnimalVisualManagement/AnimalPartManager) and the animal prefab
// (Items/101): a body that swings its limbs as it is dragged, a head with face, hair and the
// places for hat, glasses and mouth, two hands that hold items, and clothes.
using System.Collections.Generic;
using System.Linq;
using DPCommon;
using DRATEREX.Town.Core;
using SVGImporter;
using UnityEngine;

namespace Example {
    public static partial class Assets {
        public const int AnimalItemId = (int)SharedType.Animal + 1;

        #region Animal parts

        /// <summary>
        /// How each animal looks: its head's width and height, its body's, the hair it comes
        /// with, whether it is a child, and where on its head glasses, hat and mouth sit.
        /// </summary>
        private struct AnimalLook {
            public float headWidth, headHeight, bodyWidth;
            public AnimalHairType hair;
            public bool child;
            public float glasses, hat, mouth;
        }

        private static AnimalLook Look(float headWidth, float headHeight, float bodyWidth, AnimalHairType hair, bool child = false,
            float glasses = 0.15f, float hat = 0.7f, float mouth = -0.35f) =>
            new AnimalLook { headWidth = headWidth, headHeight = headHeight, bodyWidth = bodyWidth, hair = hair, child = child, glasses = glasses, hat = hat, mouth = mouth };

        private static readonly Dictionary<AnimalType, AnimalLook> AnimalLooks = new Dictionary<AnimalType, AnimalLook> {
            { AnimalType.ZenleTix, Look(1.8f, 1.6f, 1.3f, AnimalHairType.HairStyle1) },
            { AnimalType.AdultCow, Look(1.9f, 1.6f, 1.4f, AnimalHairType.HairStyle2, hat: 0.75f) },
            { AnimalType.AdultDog, Look(1.8f, 1.7f, 1.3f, AnimalHairType.HairStyle3) },
            { AnimalType.AdultElephant, Look(2.3f, 1.8f, 1.5f, AnimalHairType.Bald, glasses: 0.2f, hat: 0.8f, mouth: -0.5f) },
            { AnimalType.AdultHippo, Look(2.0f, 1.7f, 1.5f, AnimalHairType.HairStyle4, mouth: -0.45f) },
            { AnimalType.GrandparentCat, Look(1.7f, 1.5f, 1.3f, AnimalHairType.HairStyle5) },
            { AnimalType.GrandparentCow, Look(1.9f, 1.6f, 1.4f, AnimalHairType.HairStyle6, hat: 0.75f) },
            { AnimalType.GrandparentPig, Look(1.8f, 1.5f, 1.4f, AnimalHairType.Bald, mouth: -0.3f) },
            { AnimalType.GrandparentBear, Look(1.8f, 1.6f, 1.5f, AnimalHairType.HairStyle7) },
            { AnimalType.ChildCat, Look(1.7f, 1.5f, 1.2f, AnimalHairType.HairStyle8, child: true) },
            { AnimalType.ChildMonkey, Look(1.7f, 1.6f, 1.2f, AnimalHairType.Bald, child: true) },
            { AnimalType.ChildRaccoon, Look(1.7f, 1.5f, 1.2f, AnimalHairType.HairStyle9, child: true) },
            { AnimalType.HumanChildYellowGirl, Look(1.6f, 1.6f, 1.1f, AnimalHairType.HairStyle10, child: true) },
            { AnimalType.HumanChildYellowBoy, Look(1.6f, 1.6f, 1.1f, AnimalHairType.HairStyle11, child: true) },
            { AnimalType.HumanChildBlackGirl, Look(1.6f, 1.6f, 1.1f, AnimalHairType.HairStyle12, child: true) },
            { AnimalType.HumanChildBlackBoy, Look(1.6f, 1.6f, 1.1f, AnimalHairType.HairStyle13, child: true) },
            { AnimalType.HumanChildWhiteGirl, Look(1.6f, 1.6f, 1.1f, AnimalHairType.HairStyle14, child: true) },
            { AnimalType.HumanChildWhiteBoy, Look(1.6f, 1.6f, 1.1f, AnimalHairType.HairStyle15, child: true) }
        };

        private static AnimalSVGs BuildAnimalSVGs(AnimalType type, AnimalLook look) {
            AnimalSVGs svgs = ScriptableObject.CreateInstance<AnimalSVGs>();
            svgs.name = "AnimalSVGs_" + type;
            List<AnimalSVGs.AnimalFace> faces = System.Enum.GetValues(typeof(AnimalFaceType)).Cast<AnimalFaceType>()
                .Select(face => new AnimalSVGs.AnimalFace { type = face, SVG = Vector("Animal_" + type + "_Face_" + face, look.headWidth * 0.65f, look.headHeight * 0.55f) })
                .ToList();
            Kit.Set(svgs,
                ("animalType", type),
                ("face", faces),
                ("head", Vector("Animal_" + type + "_Head", look.headWidth, look.headHeight)),
                ("defaultHairType", look.hair),
                // Limbs point along their bone from the joint: the art starts at the pivot.
                ("arm", VectorAlong("Animal_" + type + "_Arm", 0.9f, 0.3f)),
                ("leg", VectorAlong("Animal_" + type + "_Leg", 0.75f, 0.35f)),
                ("body", Vector("Animal_" + type + "_Body", look.bodyWidth, 1.5f)),
                ("isChild", look.child),
                ("glassesOffset", look.glasses),
                ("hatOffset", look.hat),
                ("mouthOffset", look.mouth));
            return svgs;
        }

        /// <summary>Each hair style: which pictures, the colour it comes in, how much it lifts a hat.</summary>
        private static AnimalHairData BuildHairData(AnimalHairType type) {
            AnimalHairData hair = ScriptableObject.CreateInstance<AnimalHairData>();
            hair.name = "AnimalHair_" + type;
            int style = (int)type - (int)AnimalHairType.HairStyle1 + 1;
            bool bald = type == AnimalHairType.Bald;
            // Every third style is long and falls behind the head; the big ones lift a hat more.
            bool longHair = !bald && style % 3 == 1;
            bool bigHair = !bald && style % 4 == 0;
            AnimalHairColorType[] colors = {
                AnimalHairColorType.DarkBrown, AnimalHairColorType.Blonde, AnimalHairColorType.Black, AnimalHairColorType.RedBrown,
                AnimalHairColorType.LightBrown, AnimalHairColorType.Grey, AnimalHairColorType.GreyBrown, AnimalHairColorType.White
            };
            List<AnimalHairData.CustomHairHeightData> heights = new List<AnimalHairData.CustomHairHeightData>();
            if (!bald) {
                // Wide heads carry the hair a little higher.
                heights.Add(new AnimalHairData.CustomHairHeightData { animal = AnimalType.AdultElephant, height = 0.1f });
                heights.Add(new AnimalHairData.CustomHairHeightData { animal = AnimalType.AdultHippo, height = 0.05f });
            }
            bool grandparentStyle = type == AnimalHairType.HairStyle5 || type == AnimalHairType.HairStyle6 || type == AnimalHairType.HairStyle7;
            Kit.Set(hair,
                ("hairType", type),
                ("frontHairSVG", bald ? null : VectorAt("AnimalHair_" + type + "_Front", 1.9f, bigHair ? 1.2f : 0.9f, 0.55f)),
                ("backHairSVG", longHair ? VectorAt("AnimalHair_" + type + "_Back", 2.0f, 2.0f, -0.2f) : null),
                ("defaultColor", bald ? AnimalHairColorType.Default : grandparentStyle ? AnimalHairColorType.Grey : colors[style % colors.Length]),
                ("hatHeight", bald ? 0f : bigHair ? 0.35f : 0.15f),
                ("customFrontHairHeight", heights.Count > 0),
                ("customFrontHairHeights", heights.ToArray()));
            return hair;
        }

        private static readonly Dictionary<AnimalHairColorType, int> HairColors = new Dictionary<AnimalHairColorType, int> {
            { AnimalHairColorType.Default, 0xFFFFFF }, { AnimalHairColorType.Red, 0xD7263D }, { AnimalHairColorType.Blue, 0x3A7BD5 },
            { AnimalHairColorType.Green, 0x4CAF50 }, { AnimalHairColorType.Yellow, 0xFFD23F }, { AnimalHairColorType.Orange, 0xF7931E },
            { AnimalHairColorType.Purple, 0x8E44AD }, { AnimalHairColorType.Black, 0x222222 }, { AnimalHairColorType.White, 0xF5F5F5 },
            { AnimalHairColorType.Grey, 0x9E9E9E }, { AnimalHairColorType.Blonde, 0xF3D27A }, { AnimalHairColorType.RedBrown, 0x8B3A1E },
            { AnimalHairColorType.DarkBrown, 0x4A2C17 }, { AnimalHairColorType.LightBrown, 0xA0703D }, { AnimalHairColorType.GreyBrown, 0x7D6E5D }
        };

        private static AnimalHairColorData BuildHairColors() {
            AnimalHairColorData colors = ScriptableObject.CreateInstance<AnimalHairColorData>();
            colors.name = "AnimalHairColors";
            Kit.Set(colors, ("hairColors", EnumValues<AnimalHairColorType>()
                .Select(type => new AnimalHairColorData.HairColorData { type = type, color = Rgb(HairColors[type]) }).ToArray()));
            return colors;
        }

        /// <summary>A costume: its pieces for body, arms and legs, and how it lies folded and hangs unfolded. None wears nothing.</summary>
        private static AnimalCostume BuildCostume(AnimalCostumeType type) {
            AnimalCostume costume = ScriptableObject.CreateInstance<AnimalCostume>();
            costume.name = "AnimalCostume_" + type;
            if (type == AnimalCostumeType.None) {
                Kit.Set(costume, ("costumeType", type));
                return costume;
            }
            int number = (int)type;
            // Every fifth costume is a long dress or coat, which hangs lower.
            bool longOne = number % 5 == 0;
            Kit.Set(costume,
                ("costumeType", type),
                ("body", Vector("Costume_" + number + "_Body", 1.45f, longOne ? 2.0f : 1.55f)),
                ("arm", VectorAlong("Costume_" + number + "_Arm", 0.6f, 0.34f)),
                ("leg", VectorAlong("Costume_" + number + "_Leg", 0.5f, 0.39f)),
                ("folded", CostumeFolded(number)),
                ("unfolded", Vector("Costume_" + number + "_Unfolded", 1.7f, longOne ? 2.3f : 1.8f)),
                ("hangerHeight", longOne ? 2.2f : 1.7f));
            return costume;
        }

        private static AnimalDecorationList DecorationList(string name, List<SVGAsset> visuals, List<AnimalDecorationOverrideColldier> overrides) {
            AnimalDecorationList list = ScriptableObject.CreateInstance<AnimalDecorationList>();
            list.name = name;
            Kit.Set(list, ("visuals", visuals), ("overrideColliders", overrides));
            return list;
        }

        /// <summary>The glasses, each with its bottom on the pivot.</summary>
        private static readonly (string name, float width, float height)[] Glasses = {
            ("Round", 1.0f, 0.38f), ("Square", 1.05f, 0.36f), ("Sun", 1.1f, 0.4f), ("Star", 1.2f, 0.5f),
            ("Heart", 1.15f, 0.45f), ("CatEye", 1.1f, 0.42f), ("Monocle", 0.45f, 0.45f), ("Goggles", 1.3f, 0.55f)
        };

        /// <summary>The hats, each with its bottom on the pivot; the brims are left out of the touch box.</summary>
        private static readonly (string name, float width, float height)[] Hats = {
            ("Cap", 1.5f, 0.6f), ("TopHat", 1.2f, 1.3f), ("Crown", 1.2f, 0.7f), ("Sombrero", 2.6f, 1.1f),
            ("Beanie", 1.4f, 0.8f), ("Cowboy", 2.0f, 0.9f), ("Party", 0.8f, 1.2f), ("Witch", 1.9f, 1.6f),
            ("Chef", 1.2f, 1.4f), ("Flower", 1.3f, 0.5f)
        };

        private static ScriptableObject BuildAnimalPartsManager() {
            AnimalPartsManager manager = ScriptableObject.CreateInstance<AnimalPartsManager>();
            manager.name = "AnimalPartManager";
            List<AnimalDecorationOverrideColldier> hatColliders = new List<AnimalDecorationOverrideColldier> {
                new AnimalDecorationOverrideColldier { Index = 3, Size = new Vector2(1.4f, 1.0f), Offset = new Vector2(0, 0.55f) },
                new AnimalDecorationOverrideColldier { Index = 7, Size = new Vector2(1.1f, 1.5f), Offset = new Vector2(0, 0.8f) }
            };
            Kit.Set(manager,
                ("animalSVGs", EnumValues<AnimalType>().Select(type => BuildAnimalSVGs(type, AnimalLooks[type])).ToArray()),
                ("hairSVGs", EnumValues<AnimalHairType>().Where(type => type != AnimalHairType.Default).Select(BuildHairData).ToArray()),
                ("hairColors", BuildHairColors()),
                ("costumes", EnumValues<AnimalCostumeType>().Select(BuildCostume).ToArray()),
                ("animalGlassesList", DecorationList("AnimalGlasses",
                    Glasses.Select(g => VectorOnGround("Glasses_" + g.name, g.width, g.height)).ToList(), new List<AnimalDecorationOverrideColldier>())),
                ("animalHatList", DecorationList("AnimalHats",
                    Hats.Select(h => VectorOnGround("Hat_" + h.name, h.width, h.height)).ToList(), hatColliders)));
            return manager;
        }

        #endregion

        #region Animal prefab

        /// <summary>How a limb swings: its resting angle, the range it swings in, and where it points when pushed past it.</summary>
        private static AnimalLimpMovement.MovementLimits Limits(float rest, float lower, float upper, float left, float right, float up, float down) =>
            new AnimalLimpMovement.MovementLimits {
                defaultAngle = rest, lowerBoundAngle = lower, upperBoundAngle = upper,
                moveLeftLimit = left, moveRightLimit = right, moveUpLimit = up, moveDownLimit = down
            };

        /// <summary>
        /// A limb on its joint. Its art points along the bone (local x) from the joint, so at 270
        /// degrees it hangs down, and it trails behind the body as the body moves. -1 leaves a pose
        /// out.
        /// </summary>
        private static AnimalLimpMovement Limb(GameObject go, Transform body, AnimalLimpMovement.MovementLimits limits,
            float sit, float sleep, float reach, ActionAreaAttachSlot slot = null) {
            go.transform.localEulerAngles = new Vector3(0, 0, limits.defaultAngle);
            return Kit.Add<AnimalLimpMovement>(go,
                ("referenceBody", body),
                ("attachSlot", slot),
                ("dragLimits", limits),
                ("moveSpeedFactor", 1f),
                ("lockedSitRotation", sit),
                ("lockedSleepRotation", sleep),
                ("lockedReachItemRotation", reach));
        }

        private static T Area<T>(Transform parent, string name, SaveableObject owner, float width, float height, float offsetY = 0) where T : ActionArea {
            GameObject go = Kit.Go(name, parent);
            Kit.Box(go, width, height, offsetY);
            return Kit.Add<T>(go, ("owner", owner));
        }

        /// <summary>A slot on its attach point (hat, glasses, necklace, mouth), sorted in front of its owner's art.</summary>
        private static T Slot<T>(Transform point, string name, SaveableObject owner, float width, float height, float offsetY = 0, int sortingOffset = 2)
            where T : ActionAreaAttachSlot =>
            Kit.Set(Area<T>(point, name, owner, width, height, offsetY), ("slotAttachPoint", point), ("sortingOrderOffset", sortingOffset));

        /// <summary>The hand at the end of an arm: it holds one item at its hold point.</summary>
        private static ActionAreaAnimalHandSlot HandSlot(Transform arm, string name, Animal owner, AnimalHandSide side) {
            ActionAreaAnimalHandSlot hand = Area<ActionAreaAnimalHandSlot>(arm, name, owner, 0.6f, 0.6f);
            hand.transform.localPosition = new Vector3(0.85f, 0, 0);
            Transform hold = Kit.Go("HoldPoint", hand.transform).transform;
            return Kit.Set(hand, ("slotAttachPoint", hold), ("handSide", side),
                ("sortingOrderOffset", 2), ("transitionDuration", 0.2f));
        }

        /// <summary>
        /// Items/101: an animal (ZenleTix until its save data says which), on the animal's body (Kit.Rig).
        /// </summary>
        private static ItemDraggable BuildAnimal() {
            GameObject root = Kit.Go("Animal");
            Animal animal = Kit.Add<Animal>(root);
            Transform t = root.transform;

            // The parts' pictures come from the animal parts manager once the animal knows its type.
            Kit.AnimalRig rig = Kit.Rig(t, ItemLayer);
            GameObject body = rig.body, torso = rig.torso, head = rig.head;
            GameObject leftArm = rig.leftArm, rightArm = rig.rightArm, leftLeg = rig.leftLeg, rightLeg = rig.rightLeg;
            ActionAreaAnimalHandSlot leftHand = HandSlot(leftArm.transform, "LeftHandArea", animal, AnimalHandSide.Left);
            ActionAreaAnimalHandSlot rightHand = HandSlot(rightArm.transform, "RightHandArea", animal, AnimalHandSide.Right);
            List<AnimalLimpMovement> limbs = new List<AnimalLimpMovement> {
                Limb(leftArm, t, Limits(270, 180, 360, 350, 190, 270, 200), -1f, 270f, 160f, leftHand),
                Limb(rightArm, t, Limits(270, 180, 360, 350, 190, 270, 340), -1f, 270f, 20f, rightHand),
                Limb(leftLeg, t, Limits(270, 225, 315, 315, 225, 270, 250), 240f, 270f, -1f),
                Limb(rightLeg, t, Limits(270, 225, 315, 315, 225, 270, 290), 300f, 270f, -1f)
            };

            // Where hat, glasses and mouth sit on the head; the parts manager moves them per animal and hair.
            Transform glassesPoint = Kit.Go("GlassesPoint", head.transform, 0, 0.15f).transform;
            Transform hatPoint = Kit.Go("HatPoint", head.transform, 0, 0.7f).transform;
            Transform mouthPoint = Kit.Go("MouthPoint", head.transform, 0, -0.35f).transform;

            ActionAreaHat hat = Slot<ActionAreaHat>(hatPoint, "HatArea", animal, 1.6f, 0.9f, 0.3f, 3);
            ActionAreaGlasses glasses = Slot<ActionAreaGlasses>(glassesPoint, "GlassesArea", animal, 1.4f, 0.6f);
            ActionAreaAnimalMouth mouth = Area<ActionAreaAnimalMouth>(mouthPoint, "MouthArea", animal, 0.7f, 0.45f);
            Kit.Set(mouth, ("drinkEffect", Effect(mouthPoint, "DrinkEffect", 0f)), ("happyFaceDuration", 1f));
            ActionAreaWear clothes = Area<ActionAreaWear>(torso.transform, "ClothesArea", animal, 1.4f, 1.6f);
            Kit.Set(clothes, ("autoRedirectOldCloth", true), ("happyFaceDuration", 1f));

            // The animal is picked up by a box over all of it, on a child of the body (so that it
            // shrinks with a child's body) rather than on the animal, whose areas take the drops.
            GameObject input = Kit.Go("DragInput", body.transform);
            Kit.Box(input, 1.7f, 4.0f, 2.0f);
            DPRaycastReceiver receiver = Kit.Add<DPRaycastReceiver>(input);
            Kit.Add<AnimalDragInputCollider>(input, ("parentAnimal", animal));

            DPDrag2D drag = Kit.Add<DPDrag2D>(root);
            drag.Settings.raycastReceivers = new[] { receiver };

            Kit.Add<AnimalLimpManager>(root,
                ("bodyTransform", body.transform), ("torsoTransform", torso.transform), ("headTransform", head.transform),
                ("limps", limbs),
                ("sleepParticleLeft", Effect(head.transform, "SleepParticleLeft", 0f, -1.0f, 0.6f)),
                ("sleepParticleRight", Effect(head.transform, "SleepParticleRight", 0f, 1.0f, 0.6f)));

            Kit.Add<AnimalVisual>(root,
                ("animalType", AnimalType.ZenleTix),
                ("head", rig.headArt), ("frontHair", rig.frontHair), ("backHair", rig.backHair),
                ("leftHand", rig.leftArmArt), ("rightHand", rig.rightArmArt), ("leftLeg", rig.leftLegArt), ("rightLeg", rig.rightLegArt),
                ("body", rig.bodyArt), ("face", rig.face),
                ("leftHandCloth", rig.leftArmCloth), ("rightHandCloth", rig.rightArmCloth), ("leftLegCloth", rig.leftLegCloth), ("rightLegCloth", rig.rightLegCloth),
                ("bodyCloth", rig.bodyCloth),
                ("limpManager", root.GetComponent<AnimalLimpManager>()),
                ("glassAttachPointTransform", glassesPoint), ("hatAttachPointTransform", hatPoint), ("mouthAttachPointTransform", mouthPoint));

            SortedRendererController sorted = Kit.Sorted(root, rig.Parts);

            Kit.Set(animal,
                ("itemId", AnimalItemId),
                ("size", ItemDraggableSize.Animal),
                ("canCook", false),
                ("ownedAreas", new List<ActionArea> { leftHand, rightHand, hat, glasses, clothes, mouth }),
                ("sortedRendererController", sorted),
                ("leftHandArea", leftHand), ("rightHandArea", rightHand), ("hatArea", hat), ("glassesArea", glasses), ("clothesArea", clothes));
            return animal;
        }

        #endregion
    }
}
