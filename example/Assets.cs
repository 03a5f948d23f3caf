// The game's Resources, as the engine would load them from the Resources folders: the managers'
// prefabs and assets, the music players, the UI prefabs and the item prefabs (Items/[item id]).
// Each is built in code with the fields its prefab or asset file holds; art is missing, so every
// picture is a blank vector asset of the size the art would have.
using System;
using System.Collections.Generic;
using System.Linq;
using DPCommon;
using DRATEREX.Base.GameSettings;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using SVGImporter;
using UnityEngine;

namespace Example {
    public static partial class Assets {
        public const string VisualEffectsManagerPath = "Managers/VisualEffectsManager";
        public const string ItemSoundManagerPath = "Managers/ItemSoundManager";
        public const string FoodManagerPath = "Managers/FoodManager";
        public const string WrappingPaperManagerPath = "Managers/WrappingPaperManager";
        public const string AnimalPartManagerPath = "Managers/AnimalVisualManagement/AnimalPartManager";
        public const string PetVisualManagerPath = "Managers/PetVisualManager";
        public const string PlucheToyManagerPath = "Managers/PlucheToyManager";
        public const string MallMusicPlayerPath = "MallMusicPlayer";
        public const string InstrumentMusicPlayerPath = "InstrumentMusicPlayer";
        public const string MainUIPath = "MainUI";
        public const string IAPManagerPath = "IAPManager";
        public const string ItemFolder = "Items/";

        /// <summary>The sorting layer that items' art starts on; the scene sorts them where they stand.</summary>
        private const string ItemLayer = "Range_00";

        /// <summary>The art files, one asset each, as the project's asset database holds them.</summary>
        private static readonly Dictionary<string, SVGAsset> art = new Dictionary<string, SVGAsset>();
        private static readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

        /// <summary>Registers every Resources path that the game loads. Call it after each EngineHost.Reset.</summary>
        public static void Register() {
            art.Clear();
            clips.Clear();

            Resource(VisualEffectsManagerPath, () => BuildVisualEffectsManager().gameObject);
            Resource(ItemSoundManagerPath, BuildItemSoundManager);
            Resource(FoodManagerPath, BuildFoodManager);
            Resource(WrappingPaperManagerPath, BuildWrappingPaperManager);
            Resource(AnimalPartManagerPath, BuildAnimalPartsManager);
            Resource(PetVisualManagerPath, BuildPetVisualManager);
            Resource(PlucheToyManagerPath, BuildPlucheToyManager);
            Resource(MallMusicPlayerPath, BuildMallMusicPlayer);
            Resource(InstrumentMusicPlayerPath, BuildInstrumentMusicPlayer);
            Resource(MainUIPath, BuildMainUI);
            Resource(IAPManagerPath, BuildIAPManager);
            RegisterItems();
        }

        private static void Resource(string path, Func<UnityEngine.Object> build) => EngineHost.RegisterResource(path, build);

        private static void Item(int itemId, Func<ItemDraggable> build) => Resource(ItemFolder + itemId, () => build().gameObject);

        #region Art, sound and object helpers

        /// <summary>A vector art file centred on its pivot, made once per name.</summary>
        private static SVGAsset Vector(string name, float width, float height) => VectorAt(name, width, height, 0f);

        /// <summary>A vector art file whose pivot is at its bottom centre (the importer's bottom pivot).</summary>
        private static SVGAsset VectorOnGround(string name, float width, float height) => VectorAt(name, width, height, height / 2f);

        /// <summary>A limb's art file, starting at its joint (the pivot) and pointing along local x.</summary>
        private static SVGAsset VectorAlong(string name, float length, float thickness) => VectorAt(name, length, thickness, 0f, length / 2f);

        private static SVGAsset VectorAt(string name, float width, float height, float centerY, float centerX = 0f) {
            if (!art.TryGetValue(name, out SVGAsset asset)) {
                asset = Kit.Svg(name, width, height);
                asset.bounds = new Bounds(new Vector3(centerX, centerY, 0), new Vector3(width, height, 0));
                art[name] = asset;
            }
            return asset;
        }

        private static AudioClip Clip(string name, float length) {
            if (!clips.TryGetValue(name, out AudioClip clip)) {
                clip = new AudioClip(name, length);
                clips[name] = clip;
            }
            return clip;
        }

        internal static SoundInfo Sound(string name, float length, float volume = 1f, bool loop = false, float fadeOutTime = 0f) {
            SoundInfo info = ScriptableObject.CreateInstance<SoundInfo>();
            info.name = name;
            info.clip = Clip(name, length);
            info.volume = volume;
            info.loop = loop;
            info.fadeOutTime = fadeOutTime;
            return info;
        }

        internal static SoundList SoundListOn(GameObject go, int poolSize, params SoundInfo[] sounds) {
            SoundList list = Kit.Add<SoundList>(go);
            list.sounds = sounds.ToList();
            list.poolSize = poolSize;
            return list;
        }

        /// <summary>A child showing vector art on the given sorting layer and order.</summary>
        private static SVGRenderer VectorChild(Transform parent, string name, SVGAsset asset, int order, float x = 0, float y = 0, string layer = ItemLayer) {
            GameObject go = Kit.Go(name, parent, x, y);
            return Kit.VectorArt(go, asset, layer, order);
        }

        /// <summary>
        /// The object's sorted renderer controller over the renderers of its art, each with the
        /// base order it was authored with.
        /// </summary>
        private static SortedRendererController SortedArt(GameObject go, params SVGRenderer[] renderers) {
            return Kit.Sorted(go, renderers.Select(r => (Renderer)r.meshRenderer).ToArray());
        }

        /// <summary>An effect: a controller over the particle system beneath it.</summary>
        private static EffectController Effect(Transform parent, string name, float duration, float x = 0, float y = 0) {
            GameObject go = Kit.Go(name, parent, x, y);
            EffectController effect = Kit.Add<EffectController>(go, ("duration", duration));
            Kit.Add<ParticleSystem>(Kit.Go("Particles", go.transform));
            return effect;
        }

        private static Color Rgb(int hex) => new Color(((hex >> 16) & 0xFF) / 255f, ((hex >> 8) & 0xFF) / 255f, (hex & 0xFF) / 255f, 1f);

        private static IEnumerable<T> EnumValues<T>() where T : struct, Enum => Enum.GetValues(typeof(T)).Cast<T>();

        #endregion

        #region Item effects

        /// <summary>The gift boxes of each paper, small, middle and big, by the item sizes they cover.</summary>
        private static List<ItemDraggableVisualEffects.WrapVisual> WrapVisuals() {
            List<ItemDraggableVisualEffects.WrapVisual> visuals = new List<ItemDraggableVisualEffects.WrapVisual>();
            foreach (WrapEffectType type in EnumValues<WrapEffectType>()) {
                bool takeAway = type == WrapEffectType.TakeAwayBox;
                float[] sizes = takeAway ? new[] { 0.9f, 1.4f, 2.2f } : new[] { 1.0f, 1.8f, 3.0f };
                string[] names = { "Small", "Medium", "Big" };
                visuals.Add(new ItemDraggableVisualEffects.WrapVisual {
                    wrapType = type,
                    boxes = sizes.Select((size, i) => VectorOnGround("Wrap_" + type + "_" + names[i], size, takeAway ? size * 0.8f : size)).ToArray()
                });
            }
            return visuals;
        }

        /// <summary>
        /// An item's effects: the gift box it is wrapped in (hidden until it is), the puff of
        /// wrapping, the steam of cooking and the sparkle while dragged.
        /// </summary>
        private static T BuildEffects<T>(Transform parent, string name = "VisualEffects") where T : ItemDraggableVisualEffects {
            GameObject go = Kit.Go(name, parent);
            SVGRenderer box = VectorChild(go.transform, "WrapBox", null, 50);
            box.enabled = false;
            box.meshRenderer.enabled = false;
            return Kit.Add<T>(go,
                ("wrapRenderer", box),
                ("wrapVisuals", WrapVisuals()),
                ("wrapEffect", Effect(go.transform, "WrapEffect", 1f, 0, 0.5f)),
                ("cookingEffect", Effect(go.transform, "CookingEffect", 0f, 0, 0.8f)),
                ("draggingEffect", Effect(go.transform, "DraggingEffect", 0f)));
        }

        /// <summary>Managers/VisualEffectsManager: what an item without effects of its own gets.</summary>
        private static ItemDraggableVisualEffects BuildVisualEffectsManager() => BuildEffects<ItemDraggableVisualEffects>(null, "VisualEffectsManager");

        private static ItemFoodVisualEffects BuildFoodEffects(Transform parent) {
            ItemFoodVisualEffects effects = BuildEffects<ItemFoodVisualEffects>(parent, "FoodVisualEffects");
            Kit.Set(effects, ("combineEffect", Effect(effects.transform, "CombineEffect", 0.8f, 0, 0.5f)));
            return effects;
        }

        #endregion

        #region Sound and music

        /// <summary>The general item sounds the item sound manager plays by name.</summary>
        private static readonly (string name, float length)[] GeneralItemSounds = {
            ("PickUpItem", 0.3f), ("DropItem", 0.4f), ("DropItemBounce", 0.5f), ("FillDrinkable", 1.2f),
            ("Cooking", 2.0f), ("Wrapping", 0.8f), ("CreateFood", 0.7f)
        };

        /// <summary>
        /// Managers/ItemSoundManager: a sound player over two lists, the general item sounds and
        /// (second) the custom sounds of the items in the scene, filled per scene.
        /// </summary>
        private static GameObject BuildItemSoundManager() {
            GameObject go = Kit.Go("ItemSoundManager");
            SoundList general = SoundListOn(Kit.Go("GeneralItemSounds", go.transform), 4,
                GeneralItemSounds.Select(s => Sound(s.name, s.length, s.name == "Cooking" ? 0.8f : 1f, s.name == "Cooking", s.name == "Cooking" ? 0.5f : 0f)).ToArray());
            SoundList custom = SoundListOn(Kit.Go("CustomItemSounds", go.transform), 6);
            Kit.Add<SoundPlayer>(go, ("soundLists", new List<SoundList> { general, custom }), ("setting", DPGameSettingsModuleType.SFX));
            Kit.Add<ItemSoundManager>(go, ("customItemSoundList", custom), ("customItemSoundListIndexInSoundPlayer", 1));
            return go;
        }

        /// <summary>
        /// MallMusicPlayer: the mall's tracks, and the music of each scene. The cinema keeps quiet
        /// for its films; the toy store's stage music is asked for by its speaker.
        /// </summary>
        private static GameObject BuildMallMusicPlayer() {
            GameObject go = Kit.Go("MallMusicPlayer");
            List<MallMusicPlayer.MusicTrack> tracks = new List<MallMusicPlayer.MusicTrack> {
                new MallMusicPlayer.MusicTrack { type = MusicType.General, clip = Clip("Mall_Music_General", 96f), volume = 0.6f },
                new MallMusicPlayer.MusicTrack { type = MusicType.ToyStoreStage, clip = Clip("Mall_Music_ToyStoreStage", 48f), volume = 0.8f }
            };
            (string scene, MusicType music)[] scenes = {
                ("start", MusicType.General), ("ShoppingMall", MusicType.General), ("ClothesStore", MusicType.General),
                ("ToyStore", MusicType.General), ("HairSalon", MusicType.General), ("PetStore", MusicType.General),
                ("Cinema", MusicType.None)
            };
            Kit.Add<MallMusicPlayer>(go,
                ("tracks", tracks),
                ("sceneMusic", scenes.Select(s => new MallMusicPlayer.SceneMusic { sceneName = s.scene, music = s.music }).ToList()),
                ("fadeTime", 1f));
            return go;
        }

        /// <summary>
        /// InstrumentMusicPlayer: one looping part per instrument, all of one length, so they play
        /// in step and each instrument only unmutes its own.
        /// </summary>
        private static GameObject BuildInstrumentMusicPlayer() {
            GameObject go = Kit.Go("InstrumentMusicPlayer");
            string[] parts = { "Violin", "Piano", "Bongo", "Cello", "Glockenspiel", "Guitar", "Trumpet", "GoldenViolin" };
            SoundList list = SoundListOn(Kit.Go("InstrumentParts", go.transform), parts.Length,
                parts.Select(p => Sound("BGM_" + p, 32f, 0.8f, loop: true)).ToArray());
            Kit.Add<SoundPlayer>(go, ("soundLists", new List<SoundList> { list }), ("setting", DPGameSettingsModuleType.MUSIC));
            Kit.Add<InstrumentMusicPlayer>(go);
            return go;
        }

        #endregion

        #region UI

        /// <summary>A camera of its own for a prefab's buttons, which sit away from every scene.</summary>
        private static Camera UICamera(Transform parent, float depth) {
            GameObject go = Kit.Go("UICamera", parent);
            go.transform.localPosition = new Vector3(0, 0, -10);
            Camera camera = Kit.Add<Camera>(go);
            camera.orthographicSize = 5f;
            camera.depth = depth;
            Kit.Add<DPRaycastCamera>(go);
            return camera;
        }

        /// <summary>
        /// MainUI: the home button in the top left corner, over its own camera. It slides in from
        /// outside the screen; a tap wobbles it, a second tap during the wobble takes the player
        /// home, as does the back key.
        /// </summary>
        private static GameObject BuildMainUI() {
            GameObject root = Kit.Go("MainUI", null, 1000f, 1000f);
            Camera camera = UICamera(root.transform, 10f);

            GameObject home = Kit.Go("HomeButton", root.transform);
            Kit.Box(home, 1.1f, 1.1f);
            Kit.Add<DPRaycastReceiver>(home);
            SoundPlayer sounds = Kit.Add<SoundPlayer>(home);
            SoundListOn(Kit.Go("Sounds", home.transform), 2, Sound("UI_HomeButton_Press", 0.3f), Sound("UI_HomeButton_Confirm", 0.6f));

            GameObject shadow = Kit.Go("Shadow", home.transform, 0.06f, -0.06f);
            Kit.Add<UITransformAnimator>(shadow);
            VectorChild(shadow.transform, "Art", Vector("UI_HomeButtonShadow", 1.1f, 1.1f), 10, layer: "FrontPlan");
            GameObject button = Kit.Go("Button", home.transform);
            Kit.Add<UITransformAnimator>(button);
            VectorChild(button.transform, "Art", Vector("UI_HomeButton", 1.1f, 1.1f), 11, layer: "FrontPlan");

            // Viewport points (z is the distance in front of the camera, to land on z = 0).
            Kit.Add<MainUIButton>(home,
                ("button", button.GetComponent<UITransformAnimator>()),
                ("shadow", shadow.GetComponent<UITransformAnimator>()),
                ("soundPlayer", sounds),
                ("soundNamePress", "UI_HomeButton_Press"),
                ("soundNameConfirm", "UI_HomeButton_Confirm"),
                ("camera", camera),
                ("moveInPoint", new Vector3(0.07f, 0.9f, 10f)),
                ("moveOutPoint", new Vector3(-0.1f, 0.9f, 10f)),
                ("oneTap", false),
                ("confirmRotate", true),
                ("answerBackButton", true));
            Kit.Add<MainUI>(root, ("homeButton", home.GetComponent<MainUIButton>()));
            return root;
        }

        /// <summary>
        /// IAPManager: the store button in the top right corner, over its own camera, and the
        /// store window it opens and closes.
        /// </summary>
        private static GameObject BuildIAPManager() {
            GameObject root = Kit.Go("IAPManager", null, 2000f, 1000f);
            UICamera(root.transform, 11f);

            GameObject button = Kit.Go("StoreButton", root.transform, 5.6f, 4.0f);
            Kit.Box(button, 1.2f, 1.2f);
            Kit.Add<DPRaycastReceiver>(button);
            VectorChild(button.transform, "Art", Vector("UI_StoreButton", 1.2f, 1.2f), 20, layer: "FrontPlan");

            GameObject window = Kit.Go("StoreWindow", root.transform);
            VectorChild(window.transform, "Background", Vector("UI_StoreWindow", 10f, 7.5f), 30, layer: "FrontPlan");
            IAPItemType[] offers = EnumValues<IAPItemType>().Where(t => (int)t >= 100).ToArray();
            for (int i = 0; i < offers.Length; i++) {
                float x = -3.6f + (i % 5) * 1.8f, y = i < 5 ? 1.2f : -1.4f;
                VectorChild(window.transform, "Offer_" + offers[i], Vector("UI_Store_" + offers[i], 1.6f, 2.2f), 31, x, y, "FrontPlan");
            }

            IAPManager manager = Kit.Add<IAPManager>(root, ("storeButton", button), ("storeWindow", window));
            // The cinema's offer: a tap asks the store for it.
            GameObject cinema = window.transform.Find("Offer_" + IAPItemType.MallCinema).gameObject;
            Kit.Box(cinema, 1.6f, 2.2f);
            Kit.Add<DPRaycastReceiver>(cinema);
            Kit.Add<CPButton>(cinema).OnClick.AddPersistentListener(manager, nameof(IAPManager.Purchase), IAPItemType.MallCinema);
            return root;
        }

        #endregion

        #region Food, wrapping paper and toys

        /// <summary>A food's colour, as the juice, the crumbs or the stains of it look (foods with several looks have theirs in FoodLooks).</summary>
        private static Color FoodColor(FoodItemTypes type) {
            switch (type) {
                case FoodItemTypes.Rice: return Rgb(0xF4F1E6);
                case FoodItemTypes.Pasta: return Rgb(0xF2D27A);
                case FoodItemTypes.Tomato: return Rgb(0xE2412E);
                case FoodItemTypes.Cheese: return Rgb(0xF7C948);
                case FoodItemTypes.Wrap: return Rgb(0xE8C98E);
                case FoodItemTypes.Lettuce: return Rgb(0x8CC63F);
                case FoodItemTypes.Bread: return Rgb(0xD9A05B);
                case FoodItemTypes.Potato: return Rgb(0xC8A165);
                case FoodItemTypes.Egg: return Rgb(0xFFF6E0);
                case FoodItemTypes.Spinach: return Rgb(0x3E8E3A);
                case FoodItemTypes.Cauliflower: return Rgb(0xF3EFD9);
                case FoodItemTypes.Mushroom: return Rgb(0xB48A66);
                case FoodItemTypes.Tofu: return Rgb(0xF5F0DC);
                case FoodItemTypes.Broccoli: return Rgb(0x4F9D2D);
                case FoodItemTypes.Chocolate: return Rgb(0x6B3E26);
                case FoodItemTypes.Orange: return Rgb(0xF7931E);
                case FoodItemTypes.Banana: return Rgb(0xFFE135);
                case FoodItemTypes.Apple: return Rgb(0xD7263D);
                case FoodItemTypes.Watermelon: return Rgb(0xF25C66);
                case FoodItemTypes.Grapes: return Rgb(0x7B3F8C);
                case FoodItemTypes.Cake: return Rgb(0xF7B6C8);
                case FoodItemTypes.Cookie: return Rgb(0xC68E4E);
                case FoodItemTypes.Pie: return Rgb(0xD4934A);
                case FoodItemTypes.Milk: return Rgb(0xFDFDF8);
                case FoodItemTypes.Water: return Rgb(0xBFE6FF);
                case FoodItemTypes.Sodacan: return Rgb(0x8B2E1E);
                case FoodItemTypes.IceCream: return Rgb(0xFCE7C8);
                case FoodItemTypes.IceCreamCone: return Rgb(0xE0A96D);
                case FoodItemTypes.PetFoodWrapped: return Rgb(0x5B8DD6);
                case FoodItemTypes.PetFoodUnWrapped: return Rgb(0x9C6B3C);
                case FoodItemTypes.Popcorn: return Rgb(0xFFF3C4);
                case FoodItemTypes.PetMedicineBottle: return Rgb(0xE94F37);
                default: return Rgb(0xE3B778); // the dishes
            }
        }

        /// <summary>Foods that come in several looks (flavours, fillings), each with its own colour.</summary>
        private static readonly Dictionary<FoodItemTypes, (string look, int color)[]> FoodLooks = new Dictionary<FoodItemTypes, (string, int)[]> {
            { FoodItemTypes.IceCreamBall, new[] { ("Strawberry", 0xFAD4E0), ("Vanilla", 0xFFF4D6), ("Chocolate", 0x7B4A2E), ("Mint", 0xB8F2D0) } },
            { FoodItemTypes.Fruitjuice, new[] { ("Orange", 0xFFA630), ("Apple", 0xD8E86A), ("Grape", 0x7B3F8C) } },
            { FoodItemTypes.Candy, new[] { ("Pink", 0xFF6FB5), ("Blue", 0x5BC0EB), ("Green", 0x9BC53D) } },
            { FoodItemTypes.Donut, new[] { ("Pink", 0xF49AC1), ("Chocolate", 0x6B3E26) } },
            { FoodItemTypes.CottonHead, new[] { ("Pink", 0xFFB7D5), ("Blue", 0xA7D8F5) } }
        };

        /// <summary>How big a food's picture is, bottom on its pivot.</summary>
        private static Vector2 FoodSize(FoodItemTypes type) {
            switch (type) {
                case FoodItemTypes.Watermelon: case FoodItemTypes.Cake: case FoodItemTypes.Pizza: return new Vector2(1.3f, 0.8f);
                case FoodItemTypes.Milk: case FoodItemTypes.Water: case FoodItemTypes.Fruitjuice: case FoodItemTypes.PetFoodWrapped: return new Vector2(0.5f, 1.0f);
                case FoodItemTypes.Sodacan: case FoodItemTypes.PetMedicineBottle: return new Vector2(0.4f, 0.7f);
                case FoodItemTypes.Candy: case FoodItemTypes.Grapes: case FoodItemTypes.IceCreamBall: return new Vector2(0.45f, 0.45f);
                case FoodItemTypes.IceCreamCone: case FoodItemTypes.IceCream: return new Vector2(0.45f, 0.9f);
                case FoodItemTypes.CottonHead: return new Vector2(0.9f, 0.9f);
                default: return (int)type >= 100 ? new Vector2(1.1f, 0.7f) : new Vector2(0.7f, 0.55f);
            }
        }

        private static SVGAsset FoodArt(FoodItemTypes type, string look = null) {
            Vector2 size = FoodSize(type);
            return VectorOnGround("Food_" + type + (look != null ? "_" + look : ""), size.x, size.y);
        }

        /// <summary>Foods that make a dish when one is put on the other, and the dish they make.</summary>
        private static readonly (FoodItemTypes first, FoodItemTypes second, FoodItemTypes dish)[] FoodCombinations = {
            (FoodItemTypes.Bread, FoodItemTypes.Egg, FoodItemTypes.BreadWithFriedEgg),
            (FoodItemTypes.Pasta, FoodItemTypes.Tomato, FoodItemTypes.PastaBolognese),
            (FoodItemTypes.Pasta, FoodItemTypes.Cheese, FoodItemTypes.MacAndCheese),
            (FoodItemTypes.Pasta, FoodItemTypes.Spinach, FoodItemTypes.SpinachPasta),
            (FoodItemTypes.Rice, FoodItemTypes.Egg, FoodItemTypes.FriedRice),
            (FoodItemTypes.Rice, FoodItemTypes.Mushroom, FoodItemTypes.BrownRiceWithMushroom),
            (FoodItemTypes.Wrap, FoodItemTypes.Tofu, FoodItemTypes.TofuTacos),
            (FoodItemTypes.Bread, FoodItemTypes.Tofu, FoodItemTypes.TofuBurger),
            (FoodItemTypes.Broccoli, FoodItemTypes.Cheese, FoodItemTypes.BroccoliWithCheeseCasserole),
            (FoodItemTypes.Egg, FoodItemTypes.Spinach, FoodItemTypes.SpinachOmelet),
            (FoodItemTypes.Lettuce, FoodItemTypes.Tomato, FoodItemTypes.VeggieSalad),
            (FoodItemTypes.IceCreamCone, FoodItemTypes.IceCreamBall, FoodItemTypes.IceCream)
        };

        /// <summary>Managers/FoodManager: every food's pictures and colours, and the dishes two foods make.</summary>
        private static ScriptableObject BuildFoodManager() {
            FoodManager manager = ScriptableObject.CreateInstance<FoodManager>();
            manager.name = "FoodManager";
            List<FoodManager.FoodItemData> foods = new List<FoodManager.FoodItemData>();
            foreach (FoodItemTypes type in EnumValues<FoodItemTypes>()) {
                FoodManager.FoodSVG[] looks = FoodLooks.TryGetValue(type, out (string look, int color)[] variants)
                    ? variants.Select(v => new FoodManager.FoodSVG { foodSVG = FoodArt(type, v.look), foodColor = Rgb(v.color) }).ToArray()
                    : new[] { new FoodManager.FoodSVG { foodSVG = FoodArt(type), foodColor = FoodColor(type) } };
                foods.Add(new FoodManager.FoodItemData { foodType = type, foodSVGs = looks });
            }
            List<FoodManager.CombinedFoodData> combinations = FoodCombinations
                .Select(c => new FoodManager.CombinedFoodData { firstFood = c.first, secondFood = c.second, combinedSVG = FoodArt(c.dish) })
                .ToList();
            Kit.Set(manager, ("foods", foods), ("combinations", combinations));
            return manager;
        }

        /// <summary>Managers/WrappingPaperManager: each paper's roll on the wall and sheet on the table.</summary>
        private static ScriptableObject BuildWrappingPaperManager() {
            WrappingPaperManager manager = ScriptableObject.CreateInstance<WrappingPaperManager>();
            manager.name = "WrappingPaperManager";
            List<WrappingPaperManager.WrappingPaperData> papers = EnumValues<WrapEffectType>()
                .Select(type => new WrappingPaperManager.WrappingPaperData {
                    paperType = type,
                    wallPaperSvg = Vector("WrappingPaper_" + type + "_Wall", 1.2f, 2.4f),
                    tablePaperSvg = Vector("WrappingPaper_" + type + "_Table", 2.6f, 1.0f)
                })
                .ToList();
            Kit.Set(manager, ("listWrappingPaperData", papers));
            return manager;
        }

        /// <summary>Managers/PlucheToyManager: each plush toy's picture.</summary>
        private static ScriptableObject BuildPlucheToyManager() {
            PlucheToyManager manager = ScriptableObject.CreateInstance<PlucheToyManager>();
            manager.name = "PlucheToyManager";
            PlucheToyManager.PlucheSVG[] toys = EnumValues<PlucheToyType>()
                .Select(type => new PlucheToyManager.PlucheSVG { plucheType = type, svg = VectorOnGround("PlucheToy_" + type, 0.9f, 1.0f) })
                .ToArray();
            Kit.Set(manager, ("plucheSVGs", toys));
            return manager;
        }

        #endregion
    }
}
