// The item prefabs, Resources/Items/[item id]: the item pool makes the game's items from them. An
// id is the location's id plus the item's value in that location's enum, or a shared type plus a
// number for the items every game shares.
using System.Collections.Generic;
using DPCommon;
using DRATEREX.Town.Core;
using SVGImporter;
using UnityEngine;

namespace Example {
    public static partial class Assets {
        public const int ClothItemId = (int)SharedType.ItemCloth + 1;
        public const int BreadItemId = (int)SharedType.ItemFood + 1;
        public const int EggItemId = (int)SharedType.ItemFood + 2;
        public const int GlassesItemId = (int)SharedType.ItemGlasses + 1;
        public const int HatItemId = (int)SharedType.ItemHat + 1;
        public const int SodaCupItemId = (int)Games.Mall + (int)MallScenes.ShoppingMall + (int)MallShoppingMallItems.SodaCup;
        public const int ToyBoxItemId = (int)Games.Mall + (int)MallScenes.ToyStore + (int)MallToyStoreItems.ToyStoreBoxRosy;

        private static void RegisterItems() {
            Item(AnimalItemId, BuildAnimal);
            Item(ClothItemId, () => BuildCloth(ClothItemId, AnimalCostumeType.Costume1));
            Item(BreadItemId, () => BuildFood(BreadItemId, FoodItemTypes.Bread));
            Item(EggItemId, () => BuildFood(EggItemId, FoodItemTypes.Egg));
            Item(GlassesItemId, () => BuildGlasses(GlassesItemId, 0));
            Item(HatItemId, () => BuildHat(HatItemId, 0));
            Item(SodaCupItemId, BuildSodaCup);
            Item(ToyBoxItemId, BuildToyBox);
            RegisterPetItems();
        }

        /// <summary>
        /// What every item has: its input box (its picture's, bottom on the pivot), the receiver that
        /// takes the touches on it, and the drag that moves it.
        /// </summary>
        private static T NewItem<T>(string name, int itemId, ItemDraggableSize size, float width, float height) where T : ItemDraggable {
            GameObject go = Kit.Go(name);
            Kit.Box(go, width, height, height / 2f);
            DPRaycastReceiver receiver = Kit.Add<DPRaycastReceiver>(go);
            DPDrag2D drag = Kit.Add<DPDrag2D>(go);
            drag.Settings.raycastReceivers = new[] { receiver };
            return Kit.Add<T>(go, ("itemId", itemId), ("size", size));
        }

        /// <summary>Where an animal's hand takes hold of the item (either hand), in the item's space.</summary>
        private static void HoldAt(ItemDraggable item, float x, float y) {
            Transform hold = Kit.Go("HandHoldPoint", item.transform, x, y).transform;
            Kit.Set(item, ("animalAttachPoints", new List<ItemDraggable.AnimalAttachPoint> {
                new ItemDraggable.AnimalAttachPoint { attachPoint = hold, handside = AnimalHandSide.Left | AnimalHandSide.Right }
            }));
        }

        private static void Rotations(ItemDraggable item, params (ItemRotationType type, float angle)[] rotations) {
            List<ItemRotationConfig> configs = new List<ItemRotationConfig>();
            foreach ((ItemRotationType type, float angle) in rotations) {
                configs.Add(new ItemRotationConfig { itemRotationType = type, rotationY = angle });
            }
            Kit.Set(item, ("rotationConfig", configs));
        }

        /// <summary>
        /// A food (ItemFood 300 + n). It carries its own food effects (with the burst of two foods
        /// combining) and a slot that takes another food to make a dish.
        /// </summary>
        private static ItemDraggable BuildFood(int itemId, FoodItemTypes type) {
            SVGAsset picture = FoodArt(type);
            Vector2 size = picture.bounds.size;
            ItemConsumable food = NewItem<ItemConsumable>("Food_" + type, itemId, ItemDraggableSize.ItemSmall, size.x, size.y);
            SVGRenderer visual = VectorChild(food.transform, "Visual", picture, 0);

            GameObject slot = Kit.Go("CombineFoodArea", food.transform);
            Kit.Box(slot, size.x, size.y, size.y / 2f);
            Transform slotPoint = Kit.Go("CombinePoint", slot.transform, 0, size.y / 2f).transform;
            ActionAreaCombineFood combine = Kit.Add<ActionAreaCombineFood>(slot,
                ("owner", food), ("slotAttachPoint", slotPoint));

            HoldAt(food, 0, size.y * 0.4f);
            Kit.Set(food,
                ("foodType", type),
                ("visual", visual),
                ("effectManager", BuildFoodEffects(food.transform)),
                ("ownedAreas", new List<ActionArea> { combine }),
                ("sortedRendererController", SortedArt(food.gameObject, visual)));
            return food;
        }

        private static SVGAsset CostumeFolded(int number) => Vector("Costume_" + number + "_Folded", 1.0f, 0.45f);

        /// <summary>A piece of clothing (ItemCloth 200 + n): folded until it is picked up or hung, put on when dropped on an animal.</summary>
        private static ItemDraggable BuildCloth(int itemId, AnimalCostumeType costume) {
            int number = (int)costume;
            SVGAsset folded = CostumeFolded(number);
            ItemWearable cloth = NewItem<ItemWearable>("Cloth_" + costume, itemId, ItemDraggableSize.ItemSmall, folded.bounds.size.x, folded.bounds.size.y);
            SVGRenderer visual = VectorChild(cloth.transform, "Visual", folded, 0, 0, folded.bounds.size.y / 2f);
            Transform hanger = Kit.Go("HangerPoint", cloth.transform, 0, 1.7f).transform;
            HoldAt(cloth, 0, 0.3f);
            Kit.Set(cloth,
                ("costumeType", costume),
                ("visual", visual),
                ("hangerAttachPoint", hanger),
                ("sortedRendererController", SortedArt(cloth.gameObject, visual)));
            return cloth;
        }

        /// <summary>A pair of glasses (ItemGlasses 400 + n), of the parts manager's glasses at that index.</summary>
        private static ItemDraggable BuildGlasses(int itemId, int glassType) {
            (string name, float width, float height) look = Glasses[glassType];
            SVGAsset picture = VectorOnGround("Glasses_" + look.name, look.width, look.height);
            ItemGlasses glasses = NewItem<ItemGlasses>("Glasses_" + look.name, itemId, ItemDraggableSize.ItemSmall, look.width * 1.1f, look.height * 1.3f);
            SVGRenderer visual = VectorChild(glasses.transform, "Visual", picture, 0);
            HoldAt(glasses, look.width * 0.4f, look.height * 0.5f);
            Kit.Set(glasses,
                ("glassSVG", visual),
                ("glassType", glassType),
                ("sortedRendererController", SortedArt(glasses.gameObject, visual)));
            return glasses;
        }

        /// <summary>A hat (ItemHat 600 + n), of the parts manager's hats at that index.</summary>
        private static ItemDraggable BuildHat(int itemId, int hatType) {
            (string name, float width, float height) look = Hats[hatType];
            SVGAsset picture = VectorOnGround("Hat_" + look.name, look.width, look.height);
            ItemHat hat = NewItem<ItemHat>("Hat_" + look.name, itemId, ItemDraggableSize.ItemSmall, look.width, look.height);
            SVGRenderer visual = VectorChild(hat.transform, "Visual", picture, 0);
            HoldAt(hat, 0, look.height * 0.3f);
            Rotations(hat, (ItemRotationType.Hat, 0f), (ItemRotationType.LeftHand, 20f), (ItemRotationType.RightHand, -20f));
            Kit.Set(hat,
                ("hatSVG", visual),
                ("hatType", hatType),
                ("sortedRendererController", SortedArt(hat.gameObject, visual)));
            return hat;
        }

        /// <summary>
        /// The shopping mall's soda cup (20104): it comes empty, the soda machine fills it, and an
        /// animal drinks it empty.
        /// </summary>
        private static ItemDraggable BuildSodaCup() {
            SVGAsset cupArt = VectorOnGround("ShoppingMall_SodaCup", 0.5f, 0.85f);
            ItemDrinkable cup = NewItem<ItemDrinkable>("SodaCup", SodaCupItemId, ItemDraggableSize.ItemSmall, 0.5f, 0.85f);
            SVGRenderer body = VectorChild(cup.transform, "Cup", cupArt, 0);
            SVGRenderer liquid = VectorChild(cup.transform, "Liquid", Vector("ShoppingMall_SodaCup_Liquid", 0.4f, 0.55f), 1, 0, 0.35f);
            liquid.enabled = false;
            liquid.meshRenderer.enabled = false;
            SVGRenderer lid = VectorChild(cup.transform, "LidAndStraw", VectorOnGround("ShoppingMall_SodaCup_Lid", 0.55f, 0.45f), 2, 0, 0.75f);
            HoldAt(cup, 0, 0.35f);
            Rotations(cup, (ItemRotationType.LeftHand, 10f), (ItemRotationType.RightHand, -10f));
            Kit.Set(cup,
                ("isEmpty", true),
                ("liquidSVG", liquid),
                ("liquidColor", Rgb(0x8B2E1E)),
                ("isConsumable", true),
                ("canCook", false),
                ("sortedRendererController", SortedArt(cup.gameObject, body, liquid, lid)));
            return cup;
        }

        /// <summary>The toy store's rosy gift box (20346): a plain box to carry around, hold and wrap.</summary>
        private static ItemDraggable BuildToyBox() {
            SVGAsset boxArt = VectorOnGround("ToyStore_BoxRosy", 1.2f, 1.0f);
            ItemDraggable box = NewItem<ItemDraggable>("ToyStoreBoxRosy", ToyBoxItemId, ItemDraggableSize.ItemBig, 1.2f, 1.0f);
            SVGRenderer visual = VectorChild(box.transform, "Visual", boxArt, 0);
            SVGRenderer ribbon = VectorChild(box.transform, "Ribbon", VectorOnGround("ToyStore_BoxRosy_Ribbon", 0.7f, 0.35f), 1, 0, 0.95f);
            HoldAt(box, 0, 0.5f);
            Rotations(box, (ItemRotationType.LeftHand, 0f), (ItemRotationType.RightHand, 0f));
            Kit.Set(box,
                ("canCook", false),
                ("sortedRendererController", SortedArt(box.gameObject, visual, ribbon)));
            return box;
        }
    }
}
