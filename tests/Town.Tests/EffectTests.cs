/*
 * Checks item effects, sounds and save round trips in the mall by building scene objects in code.
 * EnterWith loads a location and hands its Objects root to a builder once the new scene manager
 * appears, before the half-second run. Built parts therefore load and save like the scene's own.
 * Animated gives frame art that starts on picture _0 and can end on _1. BuildToilet stores its
 * parts in the test's fields so each test can reach them after every rebuild. Heard lists the
 * audible clips, and ArtOf finds a named child's vector art.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DPCommon;
using DRATEREX.Base.GameSettings;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using DRATEREX.Town.Street;
using Example;
using SVGImporter;
using UnityEngine;
using Xunit;
using static Example.Kit;
using Object = UnityEngine.Object;

namespace Town.Tests {
    public class EffectTests : EngineTest {

        /// <summary>Goes to the scene and, once its objects are there and before they are set up, adds what build makes under them.</summary>
        private static void EnterWith(int locationId, Action<Transform> build) {
            // The manager that is present now. The loop waits for a different one, which marks the
            // new scene as loaded.
            LocalSceneManager before = Object.FindObjectOfType<LocalSceneManager>();
            TownLoader.LoadSceneWithId(locationId);
            while (Object.FindObjectOfType<LocalSceneManager>() == before) EngineHost.Frame();
            build(GameObject.Find("Objects").transform);
            EngineHost.Run(0.5f);
        }

        /// <summary>Art that a frame animation turns from its first picture (closed) to its last (open); awake once its fields are set, as when loaded.</summary>
        private static StreetSVGAnimator Animated(Transform parent, string name, int order = 0) {
            GameObject go = Go(name, parent);
            // Unity delays Awake on an inactive object until it is activated. The animator's
            // frames and playOnAwake are therefore set before Awake runs at SetActive(true), as
            // they would be for a loaded object.
            go.SetActive(false);
            SVGRenderer art = VectorArt(go, Svg(name + "_0", 1, 1), "Range_02", order);
            // Frame 0 is the renderer's own picture, so the closed art shows until the animation
            // plays. The tests later read _0 and _1 names to tell the two apart.
            StreetSVGAnimator animator = Add<StreetSVGAnimator>(go, ("frames", new[] { art.vectorGraphics, Svg(name + "_1", 1, 1) }), ("playOnAwake", false));
            go.SetActive(true);
            return animator;
        }

        private static SVGRenderer ArtOf(Component item, string child) => item.transform.Find(child).GetComponent<SVGRenderer>();

        /// <summary>The clips that can be heard now: playing, not muted, with the listener on.</summary>
        private static IEnumerable<string> Heard() => AudioListener.volume <= 0 ? Enumerable.Empty<string>()
            : Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying && !s.mute && s.volume > 0).Select(s => s.clip.name);

        [Fact]
        public void AWrappedItemStaysWrappedThroughTheSaveAndANewRun() {
            // Assigned inside the builder so the test can spawn into the slot once loading is
            // done.
            ActionAreaAttachSlot slot = null;
            EnterWith(ShoppingMall, objects => {
                GameObject table = Go("WrappingTable", objects, -3, 1.5f);
                ActionAreaAttach top = Add<ActionAreaAttach>(Box(Go("Top", table.transform), 2, 0.4f).gameObject);
                slot = Add<ActionAreaAttachSlot>(Box(Go("WrapSlot", table.transform, 1.5f, 0), 1, 0.4f).gameObject);
                Add<MallFloor1WrappingTable>(table, ("paperSVG", VectorArt(Go("Paper", table.transform), null)), ("staticDataID", "S-WrappingTable"),
                    ("ownedAreas", new List<ActionArea> { top, slot }));
            });
            // Spawning straight into the wrap slot wraps the box at once, as the next assert
            // shows.
            ItemDraggable box = Spawn(Assets.ToyBoxItemId, slot, slot.transform.position);
            Assert.True(box.IsWrapped());
            string id = box.UniqueDataID;
            EngineHost.Run(0.6f);
            // The box is gripped half a unit above its position and dropped on the floor at (-3,
            // -3).
            Drag((Vector2)box.transform.position + new Vector2(0, 0.5f), new Vector2(-3, -3));
            Assert.Contains(box, Floor.PossessedObjects);

            // Leaving and returning saves and reloads the mall. StartSession then begins a new
            // run, so the last Enter rebuilds the box from the save alone.
            Enter(ClothesStore);
            Enter(ShoppingMall);
            StartSession();
            Enter(ShoppingMall);

            // Found again by its unique id, because the old reference belonged to a scene that has
            // been unloaded.
            box = Object.FindObjectsOfType<ItemDraggable>().Single(i => i.UniqueDataID == id);
            Assert.True(box.IsWrapped());
            // Wrapped must show up in the art as well: the WrapBox art under the effect manager is
            // on with the blue medium wrap, and the box's own Visual mesh is hidden.
            SVGRenderer wrapping = ArtOf(box.EffectManager, "WrapBox");
            Assert.True(wrapping.enabled);
            Assert.Equal("Wrap_ShoppingMallGiftBlue_Medium", wrapping.vectorGraphics.name);
            Assert.False(ArtOf(box, "Visual").meshRenderer.enabled);
        }

        [Fact]
        public void BreadOnBreadStaysApartAndAnEggOnBreadMakesTheDishThatIsKept() {
            Enter(ShoppingMall);
            // The bread at x -2 is the target. The egg at x 2 and the other bread at x 1 are each
            // dragged onto it from just above their spawn height.
            Spawn(Assets.BreadItemId, Floor, new Vector2(-2, -3));
            ItemConsumable egg = (ItemConsumable)Spawn(Assets.EggItemId, Floor, new Vector2(2, -3));
            ItemConsumable other = (ItemConsumable)Spawn(Assets.BreadItemId, Floor, new Vector2(1, -3));
            SVGAsset dish = FoodManager.GetCombinedFoodSVG(FoodItemTypes.Egg, FoodItemTypes.Bread);
            Assert.Equal("Food_BreadWithFriedEgg", dish.name);
            // The cooked dish is the one food whose Visual shows the combined art. Single fails if
            // none, or more than one, shows it.
            ItemConsumable Cooked() => Object.FindObjectsOfType<ItemConsumable>().Single(food => ArtOf(food, "Visual").vectorGraphics == dish);

            Drag(new Vector2(1, -2.8f), new Vector2(-2, -2.55f));
            // Bread dropped on bread does not combine: the second bread is still on the floor.
            Assert.Contains(other, Floor.PossessedObjects);
            Drag(new Vector2(2, -2.8f), new Vector2(-2, -2.4f));

            // An egg dropped on bread hides the egg and plays the CombineEffect particles on the
            // dish.
            Assert.Equal(ObjectState.InActiveAndHiding, egg.CurrentState);
            Assert.Contains(Cooked().GetComponentsInChildren<ParticleSystem>(), p => p.isPlaying && p.transform.parent.name == "CombineEffect");
            Enter(ClothesStore);
            Enter(ShoppingMall);
            // After a round trip through the clothes store, the dish still loads with the combined
            // art and bread as its food type.
            Assert.Equal(FoodItemTypes.Bread, Cooked().FoodType);
        }

        [Fact]
        public void WithSoundEffectsOffDoorsAndItemsAreSilentAndTheMusicStillPlays() {
            Enter(ShoppingMall);
            // SFX is turned off and a new session is started, so the mall is entered with the
            // setting already stored.
            DPGameSettingsController.ChangeModuleState(DPGameSettingsModuleType.SFX, false);
            StartSession();
            Enter(ShoppingMall);
            Spawn(Assets.ToyBoxItemId, Floor, new Vector2(-3, -3));

            // The tap at x -8 and the box drag both happen with SFX off, and only the mall music
            // may be heard.
            Tap(new Vector2(-8, 0.5f));
            Drag(new Vector2(-3, -2.5f), new Vector2(0, -3.5f));
            Assert.Equal(new[] { "Mall_Music_General" }, Heard());

            DPGameSettingsController.ChangeModuleState(DPGameSettingsModuleType.SFX, true);
            // With SFX back on, the tap at x -5.6 must be heard as General_Door_Close.
            Tap(new Vector2(-5.6f, 0.5f));
            Assert.Contains("General_Door_Close", Heard());
            // Turning SFX off again silences a sound that is already playing. Turning music off as
            // well leaves nothing heard.
            DPGameSettingsController.ChangeModuleState(DPGameSettingsModuleType.SFX, false);
            Assert.Equal(new[] { "Mall_Music_General" }, Heard());
            DPGameSettingsController.ChangeModuleState(DPGameSettingsModuleType.MUSIC, false);
            Assert.Empty(Heard());
        }

        [Fact]
        public void TheFreezersShelvesWorkOnlyWhileItsDoorIsOpen() {
            MallFloor3FreezerDoor freezer = null;
            ActionAreaAttach shelf = null;
            BoxCollider2D closed = null, open = null;
            EnterWith(ShoppingMall, objects => {
                GameObject go = Go("Freezer", objects, -3, 2);
                closed = Box(Go("Closed", go.transform), 2, 2);
                open = Box(Go("Open", go.transform, 2, 0), 1, 2);
                shelf = Add<ActionAreaAttach>(Box(Go("Shelf", go.transform), 2, 0.4f).gameObject);
                Sounds.AddList(go, new[] { "FreezerOpen", "FreezerClose" });
                freezer = Add<MallFloor3FreezerDoor>(go, ("doorClose", closed), ("doorOpen", open), ("svgLegacyAnimator", Animated(go.transform, "FreezerDoor")),
                    ("soundHelperPlayer", Add<SoundPlayerHelper>(go, ("soundPlayer", Add<SoundPlayer>(go)))), ("areas", new[] { shelf }));
            });
            // With the door shut, the shelf starts inactive.
            Assert.Equal(ObjectState.InActive, shelf.AreaState);

            // The open sound plays at once, but the shelf stays inactive until the 0.3 s run. By
            // then the open collider has replaced the closed one.
            freezer.Toggle();
            Assert.Contains("FreezerOpen", Heard());
            Assert.Equal(ObjectState.InActive, shelf.AreaState);
            EngineHost.Run(0.3f);
            Assert.Equal(ObjectState.Active, shelf.AreaState);
            Assert.True(open.enabled && !closed.enabled);

            // Closing makes the shelf inactive with no wait and swaps the colliders back.
            freezer.Toggle();
            Assert.Equal(ObjectState.InActive, shelf.AreaState);
            Assert.True(closed.enabled && !open.enabled);
        }

        /// <summary>
        /// Set again by each BuildToilet call, so after every EnterWith these fields point at the
        /// newly loaded scene's parts.
        /// </summary>
        private MallFloor2ToiletBowl bowl;
        private MallFloor2ToiletBowlDoor lid;
        private SVGFrameAnimator lamp;
        private DoorMechanism cabin;
        private BoxCollider2D paperTouch;

        /// <summary>A toilet cabin on the floor: its door, lamp and paper, and the bowl with its lid.</summary>
        private void BuildToilet(Transform objects) {
            GameObject go = Go("ToiletBowl", objects, -3, -1.5f);
            // The back art is drawn at order 0, the front at 2 and the lid at 3, so the lid sits
            // above both halves of the bowl.
            SVGRenderer back = VectorArt(Go("Back", go.transform), Svg("bowl_back", 1, 1), "Range_02", 0);
            SVGRenderer front = VectorArt(Go("Front", go.transform), Svg("bowl_front", 1, 1), "Range_02", 2);
            StreetSVGAnimator lidFrames = Animated(go.transform, "Lid", 3);
            lid = Add<MallFloor2ToiletBowlDoor>(lidFrames.gameObject, ("animation", lidFrames), ("toiletBack", back), ("toiletFront", front),
                ("toiletDoor", lidFrames.GetComponent<SVGRenderer>()));
            // The lid is told when its frame animation ends through a persistent listener, the
            // kind a scene saves.
            lidFrames.OnComplete.AddPersistentListener(lid, nameof(MallFloor2ToiletBowlDoor.OnAnimationPlayedOver));
            // Each area is a 1.5 square under the bowl. The tests index OwnedAreas in this order:
            // 0 is Check, 1 is AnimalSlot and 2 is ItemSlot.
            ActionArea Area<T>(string name) where T : ActionAreaAttach => Add<T>(Box(Go(name, go.transform), 1.5f, 1.5f).gameObject);
            // The splash lasts one second and has a particle system child, which the lid test
            // expects to be playing once the bread leaves the slot.
            EffectController splash = Add<EffectController>(Go("Splash", go.transform), ("duration", 1f));
            Add<ParticleSystem>(Go("Drops", splash.transform));
            bowl = Add<MallFloor2ToiletBowl>(go, ("doorMechanism", lid), ("particle", splash),
                ("toiletTapCollider", Box(Go("Tap", go.transform), 1, 1)), ("areaSitCollider", Box(Go("Seat", go.transform), 1, 1)),
                ("toiletClapDoor", lidFrames.GetComponent<SVGRenderer>()), ("staticDataID", "S-ToiletBowl"),
                ("ownedAreas", new List<ActionArea> { Area<ActionAreaAttach>("Check"), Area<ActionAreaAttachSlot>("AnimalSlot"), Area<ActionAreaAttachSlot>("ItemSlot") }));

            GameObject lampGo = Go("Lamp", objects);
            VectorArt(lampGo, Svg("lamp_off", 1, 1));
            // The lamp's frames are off, then on, so frameIndex 1 is the lit lamp in the tests.
            lamp = Add<SVGFrameAnimator>(lampGo, ("m_Frames", new[] { Svg("lamp_off", 1, 1), Svg("lamp_on", 1, 1) }));
            paperTouch = Box(Go("Paper", objects, -4, -1), 0.5f, 0.5f);
            StreetSVGAnimator doorFrames = Animated(objects, "CabinDoor");
            cabin = Add<DoorMechanism>(doorFrames.gameObject, ("animation", doorFrames));
            // The toilet is a static floor object with saveCustomData set. The cabin test expects
            // the door state to survive a reload.
            Set(HostScenes.Static<MallFloor2Toilet>("Toilet", "S-Toilet", GameObject.Find("Floor").GetComponent<ActionAreaAttach>(), -3, 0, 3, 4), ("saveCustomData", true), ("door", cabin), ("bowl", bowl),
                ("lamp", Add<MallFloor2ToiletLamp>(lampGo, ("animator", lamp))), ("paper", Add<MallFloor2ToiletPaper>(paperTouch.gameObject, ("touchCollider", paperTouch), ("staticDataID", "S-ToiletPaper"))));
        }

        [Fact]
        public void TheToiletCabinKeepsItsDoorAndItsBowlAndPaperWorkOnlyWhileItIsOpen() {
            EnterWith(ShoppingMall, BuildToilet);
            // The door is opened, then the mall is left and rebuilt. The open state must come back
            // from the save and enable the animal slot and the paper.
            cabin.ToggleDoor();
            Enter(ClothesStore);
            EnterWith(ShoppingMall, BuildToilet);
            Assert.True(cabin.IsOpen);
            Assert.Equal(ObjectState.Active, bowl.OwnedAreas[1].AreaState);
            Assert.True(paperTouch.enabled);

            // The door is closed and the mall reloaded. This must disable the animal slot, Check
            // and the paper.
            cabin.ToggleDoor();
            Enter(ClothesStore);
            EnterWith(ShoppingMall, BuildToilet);
            Assert.False(cabin.IsOpen);
            Assert.Equal(ObjectState.InActive, bowl.OwnedAreas[1].AreaState);
            Assert.Equal(ObjectState.InActive, bowl.OwnedAreas[0].AreaState);
            Assert.False(paperTouch.enabled);
        }

        [Fact]
        public void TheToiletLidOpensForWhatItTakesAndShutsAfterAnItemHoveringOverIt() {
            EnterWith(ShoppingMall, BuildToilet);
            ActionAreaAttach check = (ActionAreaAttach)bowl.OwnedAreas[0], itemSlot = (ActionAreaAttach)bowl.OwnedAreas[2];
            // Feeds a touch at world (x, -1.5), the bowl's height, for the given number of frames.
            // Ten Moved frames to x -3 carry the box from x -6 over the bowl.
            void Finger(float x, TouchPhase phase, int frames = 1) {
                for (int i = 0; i < frames; i++) EngineHost.Frame(1 / 30f, new[] { Kit.Finger(ToScreen(new Vector2(x, -1.5f)), phase) });
            }

            Spawn(Assets.ToyBoxItemId, Floor, new Vector2(-6, -2));
            Finger(-6, TouchPhase.Began);
            Finger(-3, TouchPhase.Moved, 10);
            Assert.True(lid.IsOpen);
            Assert.Equal("Lid_1", lid.GetComponent<SVGRenderer>().vectorGraphics.name);
            // Moving on to x 0 and letting go away from the bowl shuts the lid back to Lid_0
            // within 0.3 s.
            Finger(0, TouchPhase.Moved);
            Finger(0, TouchPhase.Ended);
            EngineHost.Run(0.3f);
            Assert.False(lid.IsOpen);
            Assert.Equal("Lid_0", lid.GetComponent<SVGRenderer>().vectorGraphics.name);

            // Bread put in the item slot keeps the lid open, makes Check inactive and lights the
            // lamp. Dragging it out to (2, -3) reverses all three and starts the splash particles.
            ItemDraggable bread = Spawn(Assets.BreadItemId, itemSlot, itemSlot.transform.position);
            Assert.True(lid.IsOpen);
            Assert.Equal(ObjectState.InActive, check.AreaState);
            Assert.Equal(1, lamp.frameIndex);
            Drag((Vector2)bread.transform.position + new Vector2(0, 0.3f), new Vector2(2, -3));
            Assert.Equal(ObjectState.Active, check.AreaState);
            Assert.Equal(0, lamp.frameIndex);
            Assert.True(bowl.GetComponentInChildren<ParticleSystem>().isPlaying);
        }

        [Fact]
        public void ASleepingPetsParticlesPlayUntilItWakes() {
            Enter(ShoppingMall);
            // A bed area set to the sleep pose. A pet spawned on it must be asleep within two
            // seconds, with the particles under Head/SleepParticle playing.
            ActionAreaAttach bed = Add<ActionAreaAttach>(Box(Go("Bed", Floor.transform, -2, -1), 2, 0.5f).gameObject, ("animalPose", AnimalLimpManager.AnimalPose.Sleep));
            ItemPet pet = (ItemPet)Spawn(Assets.PetItemId, bed, bed.transform.position);
            ParticleSystem particles = pet.transform.Find("Head/SleepParticle").GetComponentInChildren<ParticleSystem>();

            EngineHost.Run(2);
            Assert.True(pet.PetVisual.IsSleeping && particles.isPlaying);
            // Dragging the pet off the bed wakes it and stops the particles.
            Drag(pet.GetComponent<Collider2D>().bounds.center, new Vector2(2, -3.5f));
            Assert.False(pet.PetVisual.IsSleeping || particles.isPlaying);
        }

        [Fact]
        public void APetPoopsAfterEatingAndATappedPoopIsTakenAwayOnceAndComesBackSeen() {
            // The pool is set up before entering, so poops come from it and the same object can be
            // recognised later.
            ItemDraggablePoolManager.Instance.Initialize();
            Enter(ShoppingMall);
            ItemPet pet = (ItemPet)Spawn(Assets.PetItemId, Floor, new Vector2(3, -3.5f));
            ItemDraggable bread = Spawn(Assets.BreadItemId, Floor, new Vector2(-3, -3.5f));
            Vector2 grip = bread.GetComponent<Collider2D>().bounds.center;
            // The bread is dragged by the offset between it and the pet's mouth area, so it is
            // dropped at the mouth.
            Drag(grip, grip + (Vector2)(pet.GetComponentInChildren<ActionAreaPetMouth>().transform.position - bread.transform.position));
            // Only an active poop counts as lying, so inactive pooled ones are skipped.
            // SingleOrDefault throws if two are lying.
            ItemPetPoop Lying() => Object.FindObjectsOfType<ItemPetPoop>().SingleOrDefault(poop => poop.gameObject.activeInHierarchy);
            // Moves the pet sideways by dx, dragging it from its collider centre.
            void Walk(float dx) => Drag(pet.GetComponent<Collider2D>().bounds.center, (Vector2)pet.GetComponent<Collider2D>().bounds.center + new Vector2(dx, 0));

            EngineHost.Run(2.5f);
            ItemPetPoop poop = Lying();
            Assert.NotNull(poop);
            // Tapped away, and the app goes to the background while it fades; the pet's next poop is the same one from the pool.
            Walk(2);
            Tap(poop.GetComponent<Collider2D>().bounds.center);
            // A pause and resume while the poop fades must not stop it returning to the pool: the
            // next Poop gives back the same object.
            EngineHost.Pause(true);
            EngineHost.Pause(false);
            pet.Poop();
            EngineHost.Run(1.5f);
            Assert.Same(poop, Lying());

            // Faded away, it is seen again when the pet next lets it out.
            Walk(-2);
            Tap(poop.GetComponent<Collider2D>().bounds.center);
            EngineHost.Run(1.5f);
            // After a full fade, the next Poop shows the same object at full alpha.
            pet.Poop();
            Assert.Same(poop, Lying());
            Assert.Equal(1f, ArtOf(poop, "Visual").color.a);
        }

        [Fact]
        public void ScissorsTakenUpAgainMidSnipShutAndOpenFully() {
            Enter(ShoppingMall);
            // Scissors whose blades snip while they are dragged, as the hair salon holds them.
            GameObject go = Go("Scissors");
            Add<DPRaycastReceiver>(Box(go, 0.8f, 0.8f, 0.4f).gameObject);
            Add<DPDrag2D>(go);
            Transform left = Go("Left", go.transform).transform;
            ShoppingMallHairSalonScissors scissors = Add<ShoppingMallHairSalonScissors>(go, ("leftSide", left), ("rightSide", Go("Right", go.transform).transform),
                ("sortedRendererController", Sorted(go, Art(go, 0.8f, 0.8f))));
            scissors.Initialize();
            // Forced onto the floor at (-3, -3.5) and given half a second to settle before any
            // touch.
            Floor.ForceTriggerAction(scissors, new Vector2(-3, -3.5f));
            EngineHost.Run(0.5f);
            List<float> angles = new List<float>();
            void Finger(TouchPhase phase, int frames = 1) {
                for (int i = 0; i < frames; i++) {
                    EngineHost.Frame(1 / 30f, new[] { Kit.Finger(ToScreen(go.GetComponent<Collider2D>().bounds.center), phase) });
                    // Unity reports Euler angles from 0 to 360, so for example 340 is recorded as
                    // -20.
                    angles.Add(left.localEulerAngles.z > 180 ? left.localEulerAngles.z - 360 : left.localEulerAngles.z);
                }
            }

            // A first grab of 20 Moved frames leaves the blades mid-snip. The angles are then
            // cleared, so only the second grab is checked.
            Finger(TouchPhase.Began);
            Finger(TouchPhase.Moved, 20);
            Finger(TouchPhase.Ended);
            angles.Clear();
            Finger(TouchPhase.Began);
            Finger(TouchPhase.Moved, 60);
            // Over the 60 frames of the second grab, the left blade must reach both 0 and -20,
            // each within 0.01.
            Assert.Contains(angles, angle => Mathf.Abs(angle) < 0.01f);
            Assert.Contains(angles, angle => Mathf.Abs(angle + 20) < 0.01f);
        }

        [Fact]
        public void AHoseTakenUpWhileItGoesBackGoesBackFromWhereItIsLetGo() {
            Enter(ShoppingMall);
            // A washing hose that sprays while it is held and glides back to its hook when let go, as a scene holds it.
            GameObject go = Go("Hose", GameObject.Find("Objects").transform, -3, 1);
            // The receiver's DPDrag2D is the drag the hose is handed.
            DPDrag2D drag = Add<DPDrag2D>(Add<DPRaycastReceiver>(Box(go, 0.6f, 0.6f).gameObject).gameObject);
            VectorArt(Go("Art", go.transform), Svg("Hose", 0.6f, 0.6f), "Range_02");
            WashingHose hose = Add<WashingHose>(go, ("drag", drag), ("particle", Add<EffectController>(Go("Spray", go.transform))));
            hose.Initialize();

            // The hose is dragged from its spot at x -3 to x 0, then dragged again from wherever
            // it is to x 2. One frame after release it must still be right of 0, gliding back from
            // 2. After 1.5 s it must rest at x -3.
            Drag(new Vector2(-3, 1), new Vector2(0, 1));
            EngineHost.Run(0.2f);
            Drag(go.transform.position, new Vector2(2, 1));
            EngineHost.Frame(1 / 30f);
            Assert.True(go.transform.position.x > 0, "it glides back from x 2, at " + go.transform.position.x);
            EngineHost.Run(1.5f);
            Assert.Equal(-3, go.transform.position.x, 3);
        }
    }
}
