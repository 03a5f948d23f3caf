/*
 * Exercises the game's action areas in the engine host. Each test enters a scene, spawns or
 * assembles items and areas, moves them with simulated drags and taps, and runs the host clock so
 * pending frames and scene loads take effect. It then checks parents, positions, possessed objects
 * and states. Move is the shared gesture: it grabs an item by its collider's centre and shifts the
 * release point so the item's pivot, not the finger, ends over the target. Tests that build static
 * objects by hand assign ownedAreas and the owner before Initialize or before anything is spawned
 * into the area.
 */
using System.Collections.Generic;
using System.Linq;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using DRATEREX.Town.Street;
using Example;
using UnityEngine;
using Xunit;
using static Example.Kit;

namespace Town.Tests {
    public class AreaTests : EngineTest {

        /// <summary>
        /// Looked up by name on every access, so after a scene change it resolves in whichever
        /// scene is now loaded rather than keeping an object from the previous one.
        /// </summary>
        private static ActionAreaAttach TableTop => GameObject.Find("TableTop").GetComponent<ActionAreaAttach>();

        /// <summary>The finger takes the item by the middle of its box (an animal by its body's) and lets go where its pivot is over the point.</summary>
        private static void Move(ItemDraggable item, Vector2 to) {
            // An item without its own Collider2D is gripped by the collider on its
            // AnimalDragInputCollider child, which is how an animal is grabbed by its body.
            Collider2D box = item.GetComponent<Collider2D>() ?? item.GetComponentInChildren<AnimalDragInputCollider>().GetComponent<Collider2D>();
            Vector2 grip = box.bounds.center;
            // The finger moves by the pivot's offset to the target. For example, with the pivot at
            // (-1,-3), the box centre at (-1,-2.6) and the target at (4.5,-0.8), the drag runs
            // from (-1,-2.6) to (4.5,-0.4), which leaves the pivot exactly on the target.
            Drag(grip, grip + to - (Vector2)item.transform.position);
            // Half a second of host time lets whatever the drop sets off happen before the caller
            // asserts.
            EngineHost.Run(0.5f);
        }

        /// <summary>
        /// The Vector3 is narrowed to a Vector2, so only x and y are compared, within 0.001; z is
        /// ignored.
        /// </summary>
        private static void Near(Vector2 expected, Vector3 actual) => Assert.True(Vector2.Distance(expected, actual) < 1e-3f, expected + " != " + actual);

        [Fact]
        public void AnItemDroppedOnTheTableIsTakenPlacedAndSortedOverItAndLetGoWhenLifted() {
            Enter(ShoppingMall);
            ActionAreaAttach top = TableTop;
            ItemDraggable bread = Spawn(Assets.BreadItemId, Floor, new Vector2(-1, -3));

            Move(bread, new Vector2(4.5f, -0.8f));

            Assert.Same(top.transform, bread.transform.parent);
            Near(new Vector2(4.5f, -0.8f), bread.transform.position);
            Assert.Contains(bread, top.PossessedObjects);
            Assert.DoesNotContain(bread, Floor.PossessedObjects);
            Assert.Same(top.Owner, bread.Parent);
            // Sorted over the table: the bread keeps the table's sorting layer and sits one order
            // above it.
            Assert.Equal(top.GetSortingLayerValue(), bread.GetSortingLayerValue());
            Assert.Equal(top.GetOrderInLayer() + 1, bread.GetOrderInLayer());

            // Carried back to its spawn point, the bread is released to the floor, but LastArea
            // still remembers the table.
            Move(bread, new Vector2(-1, -3));

            Assert.DoesNotContain(bread, top.PossessedObjects);
            Assert.Same(top, bread.LastArea);
            Assert.Same(Floor.transform, bread.transform.parent);
            Assert.Same(Floor.Owner, bread.Parent);
        }

        [Fact]
        public void AnItemThatLooksForAreasFromSeveralPointsIsTakenByTheTable() {
            Enter(ShoppingMall);
            ItemDraggable box = ItemDraggablePoolManager.Instance.GetItem(Assets.ToyBoxItemId);
            // The box is switched to raycasting from two child points 0.4 to either side of it,
            // and its single raycast transform is cleared.
            Set(box, ("raycastMultipleTransforms", true), ("raycastTransform", null),
                ("raycastTransforms", new List<Transform> { Go("Left", box.transform, -0.4f).transform, Go("Right", box.transform, 0.4f).transform }));
            // Initialize runs only after these fields are changed.
            box.Initialize();
            // The pooled box is placed on the floor at (-1,-3) before the move, as Spawn places
            // the items in the other tests.
            Floor.ForceTriggerAction(box, new Vector2(-1, -3));
            EngineHost.Run(0.1f);

            Move(box, new Vector2(4.5f, -0.8f));

            Assert.Contains(box, TableTop.PossessedObjects);
        }

        [Fact]
        public void LetGoOverNoAreaAnItemLandsOnTheNearestAreaBelowElseAbove() {
            Enter(ShoppingMall);
            ItemDraggable bread = Spawn(Assets.BreadItemId, Floor, new Vector2(4, -3));

            // Dropped at (4,2), where there is no area, the bread comes down onto the floor's
            // nearest edge below, at y 0.5. Dropped at (4,-4.8), below the floor, it is raised to
            // the nearest edge above, at y -4.5.
            Move(bread, new Vector2(4, 2));
            Assert.Same(Floor.transform, bread.transform.parent);
            Near(new Vector2(4, 0.5f), bread.transform.position);

            Move(bread, new Vector2(4, -4.8f));
            Assert.Same(Floor.transform, bread.transform.parent);
            Near(new Vector2(4, -4.5f), bread.transform.position);
        }

        [Fact]
        public void AHandHoldsOneItemPassesTheNextToItsFallbackAndTheMouthEatsOnlyFood() {
            Enter(ShoppingMall);
            Animal animal = (Animal)Spawn(Assets.AnimalItemId, Floor, new Vector2(-4, -3));
            ItemDraggable bread = Spawn(Assets.BreadItemId, Floor, new Vector2(0, -3));
            ItemDraggable hat = Spawn(Assets.HatItemId, Floor, new Vector2(2, -3));
            ActionAreaAnimalHandSlot left = animal.LeftHandArea, right = animal.RightHandArea;
            Set(left, ("fallbackArea", right)); // as a prefab may set it: a full hand hands on to the other
            // The face starts at Normal so that the Happy check after the first drop shows the
            // bread caused it.
            animal.AnimalVisual.SetFace(AnimalFaceType.Normal);

            Move(bread, left.transform.position);
            Assert.Equal(new SaveableObject[] { bread }, left.PossessedObjects);
            Assert.Same(animal, bread.Parent);
            Assert.Equal(AnimalFaceType.Happy, animal.AnimalVisual.GetAnimalFaceType());
            // A held item is tilted to 42 degrees about z, checked to 3 decimals.
            Assert.Equal(42f, bread.transform.localEulerAngles.z, 3);

            // The left hand already holds the bread, so the hat is passed on to the right hand
            // through the fallback set above.
            Move(hat, left.transform.position);
            Assert.Equal(new SaveableObject[] { bread }, left.PossessedObjects);
            Assert.Equal(new SaveableObject[] { hat }, right.PossessedObjects);

            Vector2 mouth = animal.GetComponentInChildren<ActionAreaAnimalMouth>().transform.position;
            // The mouth refuses the non-food hat, which ends on the floor.
            Move(hat, mouth);
            Assert.Same(Floor.transform, hat.transform.parent);

            // The face is reset again so the second Happy comes from eating.
            animal.AnimalVisual.SetFace(AnimalFaceType.Normal);
            Move(bread, mouth);
            // The eaten bread leaves the hand, is set inactive and hiding, and is detached from
            // every parent.
            Assert.Empty(left.PossessedObjects);
            Assert.Equal(ObjectState.InActiveAndHiding, bread.CurrentState);
            Assert.Null(bread.transform.parent);
            Assert.Equal(AnimalFaceType.Happy, animal.AnimalVisual.GetAnimalFaceType());
        }

        [Fact]
        public void AHatOnTheHeadIsWornAndTheNextOneSendsItWhereTheNewOneCameFrom() {
            Enter(ShoppingMall);
            Animal animal = (Animal)Spawn(Assets.AnimalItemId, Floor, new Vector2(-4, -3));
            ItemDraggable first = Spawn(Assets.HatItemId, Floor, new Vector2(0, -3));
            ItemDraggable second = Spawn(Assets.HatItemId, TableTop, new Vector2(4, -0.8f));
            // The drop is aimed 0.3 above the hat area; the check below shows the hat then snaps
            // to the area's own position.
            Vector2 head = animal.HatArea.transform.position + new Vector3(0, 0.3f);

            Move(first, head);
            Assert.Equal(new SaveableObject[] { first }, animal.HatArea.PossessedObjects);
            Near(animal.HatArea.transform.position, first.transform.position);

            // The second hat came from the table top, so the hat it displaces is sent to the
            // table.
            Move(second, head);
            Assert.Equal(new SaveableObject[] { second }, animal.HatArea.PossessedObjects);
            Assert.Same(TableTop.transform, first.transform.parent);
            Assert.Contains(first, TableTop.PossessedObjects);
        }

        [Fact]
        public void AnAnimalTurnedIntoAnotherWearsItsHatOnTheNewOnesHair() {
            Enter(ShoppingMall);
            Animal animal = (Animal)Spawn(Assets.AnimalItemId, Floor, new Vector2(-4, -3));
            AnimalSVGs cow = AnimalPartsManager.GetSVG(AnimalType.AdultCow);

            // Changing the animal's type moves the hat area's parent to the cow's hat offset plus
            // the hat height of the cow's default hair, compared to 3 decimals.
            animal.AnimalVisual.SetAnimalType(AnimalType.AdultCow);

            float hair = AnimalPartsManager.Instance.GetHairData(cow.DefaultHairType).GetHatHeight(AnimalType.AdultCow);
            Assert.Equal(cow.HatOffset + hair, animal.HatArea.transform.parent.localPosition.y, 3);
        }

        [Fact]
        public void ClothWithoutAHangerPointStillFoldsAndUnfoldsItsPictureAndBox() {
            Enter(ClothesStore);
            ItemWearable cloth = (ItemWearable)ItemDraggablePoolManager.Instance.GetItem(Assets.ClothItemId);
            // The hanger point is cleared before Initialize, as a cloth prefab without one would
            // have it.
            Set(cloth, ("hangerAttachPoint", null));
            cloth.Initialize();

            cloth.SetClothState(ItemWearable.ClothState.Unfolded);

            // Unfolding resizes the box collider to the unfolded picture's bounds even though no
            // hanger point exists, and the hanger offset then falls back to zero.
            Assert.Equal(AnimalPartsManager.GetCostume(cloth.CostumeType).GetUnfoldedSVG().bounds.size, (Vector3)cloth.GetComponent<BoxCollider2D>().size);
            Assert.Equal(Vector3.zero, cloth.HangerAttachOffset);
        }

        [Fact]
        public void AnAnimalPutInAnOpenDoorGoesThroughWithItsHatAndArrivesAtTheWayBack() {
            Enter(ShoppingMall);
            Animal animal = (Animal)Spawn(Assets.AnimalItemId, Floor, new Vector2(-3, -3));
            string animalId = animal.UniqueDataID, hatId = Spawn(Assets.HatItemId, animal.HatArea, animal.HatArea.transform.position).UniqueDataID;
            // The drag and the tap at (-8,0.5), with a second of run time, leave the door open,
            // which the move below needs.
            Drag(new Vector2(-4, -1), new Vector2(3, -1));
            Tap(new Vector2(-8, 0.5f));
            EngineHost.Run(1);

            Move(animal, GameObject.Find("Doorway").transform.position);
            // Two seconds cover the scene load, which the stub engine applies only at the end of a
            // frame.
            EngineHost.Run(2);

            Assert.Equal("ClothesStore", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            // The animal is found again in the new scene by its UniqueDataID.
            Animal arrived = Object.FindObjectsOfType<Animal>().Single(a => a.UniqueDataID == animalId);
            Assert.Same(Floor.transform, arrived.transform.parent);
            // It arrives at the door's x of -8, below the door leaf, so it stands in front of the
            // door.
            Assert.Equal(-8f, arrived.transform.position.x, 3);
            Assert.True(arrived.transform.position.y < GameObject.Find("Leaf").transform.position.y, "it arrives in front of the door");
            // Tapping just above the arrived animal must not send it back through the door: the
            // active scene stays ClothesStore.
            Tap((Vector2)arrived.transform.position + Vector2.up);
            EngineHost.Run(2);
            Assert.Equal("ClothesStore", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            // The arrived animal can still be dragged, and it ends to the right of -6, away from
            // the door.
            Drag((Vector2)arrived.transform.position + Vector2.up, new Vector2(0, -3));
            Assert.True(arrived.transform.position.x > -6, "the arrived animal is dragged away from the door");
            // The hat travels with the animal and is matched by its saved id.
            Assert.Contains(arrived.HatArea.PossessedObjects, hat => hat.UniqueDataID == hatId);

            // Back in the mall the animal is no longer there. A bread placed in front of the
            // mall's door can still be dragged away rather than being taken through it.
            Enter(ShoppingMall);
            Assert.DoesNotContain(Object.FindObjectsOfType<Animal>(), a => a.UniqueDataID == animalId);
            ItemDraggable bread = Spawn(Assets.BreadItemId, Floor, new Vector2(-7.5f, -0.8f));
            Drag(new Vector2(-7.5f, -0.6f), new Vector2(-3, -4));
            Assert.True(bread.transform.position.x > -6, "an item in front of the door is taken");
        }

        [Fact]
        public void ADestroyAreaTakesAwayWhatMayBeDestroyedAndNothingElse() {
            Enter(ShoppingMall);
            // A toilet whose bowl flushes away what is dropped in it, as a scene of the mall would hold it.
            SaveableObjectStatic toilet = HostScenes.Static<SaveableObjectStatic>("Toilet", "S-Toilet", Floor, 0, -2, 1.5f, 1.5f);
            GameObject bowl = Kit.Go("Bowl", toilet.transform, 0, 0.5f);
            Kit.Box(bowl, 1.5f, 1f);
            MallFloor2FlushArea flush = Kit.Add<MallFloor2FlushArea>(bowl);
            Set(toilet, ("ownedAreas", new List<ActionArea> { flush }));
            toilet.Initialize();
            ItemDraggable bread = Spawn(Assets.BreadItemId, Floor, new Vector2(-3, -4.2f));
            // The hat is marked as not destroyable through canDestroy.
            ItemDraggable hat = Set(Spawn(Assets.HatItemId, Floor, new Vector2(-4.5f, -3)), ("canDestroy", false));

            // Both items are dropped on the bowl, at (0,-1.5): the toilet's y of -2 plus the
            // bowl's 0.5.
            Move(bread, new Vector2(0, -1.5f));
            Move(hat, new Vector2(0, -1.5f));

            // The bread is gone from every ItemDraggable in the scene and the flush area keeps
            // nothing, while the hat is turned away to the floor.
            Assert.DoesNotContain(bread, Object.FindObjectsOfType<ItemDraggable>());
            Assert.Empty(flush.PossessedObjects);
            Assert.Same(Floor.transform, hat.transform.parent);
        }

        [Fact]
        public void TheHairSalonSeatLetsGoOfWhatItHoldsWhenItsSceneCloses() {
            ItemDraggablePoolManager.Instance.Initialize();
            Enter(ShoppingMall);
            SaveableObjectStatic salon = HostScenes.Static<SaveableObjectStatic>("HairMachine", "S-HairMachine", Floor, -2, -1.5f, 2, 2);
            // The hair machine's seat, as the salon holds it, with an item on it when the player leaves.
            HairSalonChangeHairAreaSlot seat = Kit.Add<HairSalonChangeHairAreaSlot>(Kit.Box(Kit.Go("Seat", salon.transform, 0, 0.5f), 1.5f, 1f).gameObject);
            Set(salon, ("ownedAreas", new List<ActionArea> { seat }));
            // SetOwner links the seat to the salon, so the bread spawned on the seat reports the
            // salon as its Parent.
            seat.SetOwner(salon);
            ItemDraggable bread = Spawn(Assets.BreadItemId, seat, seat.transform.position);
            Assert.Same(salon, bread.Parent);

            // Entering another scene closes the mall. The seat must then let go of the bread,
            // while the bread keeps the seat as its LastArea.
            Enter(ClothesStore);

            Assert.Empty(seat.PossessedObjects);
            Assert.Same(seat, bread.LastArea);
        }

        [Fact]
        public void AFullBeltSlotKeepsOneItemWaitingAndLetsItGoOncePlaced() {
            Enter(ShoppingMall);
            // A slot of the food belt, as the belt holds it; the belt shows it again each round. Of three items put in it, one waits and the third goes to the floor.
            SaveableObjectStatic belt = HostScenes.Static<SaveableObjectStatic>("Belt", "S-Belt", Floor, -3, 1.5f, 2, 1);
            MallFloor3ConveyorBeltSlot slot = Kit.Add<MallFloor3ConveyorBeltSlot>(Kit.Box(Kit.Go("BeltSlot", belt.transform, 0, 0.5f), 1.5f, 0.5f).gameObject, ("fallbackArea", Floor));
            Set(belt, ("ownedAreas", new List<ActionArea> { slot }));
            slot.SetOwner(belt);
            slot.Initialize();
            // All three breads are spawned into the slot at once. Only the first is held, the
            // third overflows to the Floor fallback, and the second is in neither list because it
            // waits.
            ItemDraggable[] breads = Enumerable.Range(0, 3).Select(i => Spawn(Assets.BreadItemId, slot, slot.transform.position)).ToArray();
            Assert.Equal(new SaveableObject[] { breads[0] }, slot.PossessedObjects);
            Assert.Contains(breads[2], Floor.PossessedObjects);

            // Once the first bread is taken away, showing the slot for a round and giving it half
            // a second moves the waiting bread in.
            Move(breads[0], new Vector2(-5, -4));
            slot.ToggleArea(ObjectState.Active);
            EngineHost.Run(0.5f);
            Assert.Equal(new SaveableObject[] { breads[1] }, slot.PossessedObjects);
            // The slot is shown again, the second bread is taken, and the slot is shown once more.
            // Nothing waits any longer, so it stays empty.
            slot.ToggleArea(ObjectState.Active);
            Move(breads[1], new Vector2(-4, -4));
            slot.ToggleArea(ObjectState.Active);
            Assert.Empty(slot.PossessedObjects);
        }

        [Fact]
        public void TheTillReleasesEveryItemItHoldsWhenItsDrawerCloses() {
            Enter(ShoppingMall);
            // A till whose drawer opens for the first item and closes on the next, as a scene would hold it.
            SaveableObjectStatic till = HostScenes.Static<SaveableObjectStatic>("Till", "S-Till", Floor, -2, -1.5f, 2, 2);
            // The drawer is half a unit above the till and the number display 1.5 above it; the
            // register box sits in the drawer.
            GameObject drawer = Kit.Go("Drawer", till.transform, 0, 0.5f), number = Kit.Go("Number", till.transform, 0, 1.5f);
            // The display gets one digit asset and three digit renderers that start with no art.
            WeighingNumber display = Kit.Add<WeighingNumber>(number, ("numberAssets", new[] { Kit.Svg("Digit0", 0.2f, 0.3f) }),
                ("number1", Kit.VectorArt(Kit.Go("D1", number.transform), null)), ("number2", Kit.VectorArt(Kit.Go("D2", number.transform), null)),
                ("number3", Kit.VectorArt(Kit.Go("D3", number.transform), null)));
            CashRegisterArea register = Kit.Add<CashRegisterArea>(Kit.Box(Kit.Go("Register", drawer.transform), 1.5f, 1f).gameObject,
                ("cashOpenPoint", Kit.Go("OpenPoint", till.transform, 0, -0.3f).transform), ("weighingNumber", display),
                ("cloudParticlePlayer", Kit.Add<SimpleParticlePlayer>(number)), ("itemsByHoovering", new ItemDraggable[0]));
            Set(till, ("ownedAreas", new List<ActionArea> { register }));
            till.Initialize();
            ItemDraggable bread = Spawn(Assets.BreadItemId, Floor, new Vector2(-4.5f, -3.5f));
            ItemDraggable cup = Spawn(Assets.SodaCupItemId, Floor, new Vector2(0, -3.5f));

            // The first item opens the drawer and the second closes it. After one second the
            // register holds nothing, and both items are inactive.
            Move(bread, register.transform.position);
            Move(cup, register.transform.position);
            EngineHost.Run(1);

            Assert.Empty(register.PossessedObjects);
            Assert.False(bread.gameObject.activeSelf || cup.gameObject.activeSelf);
        }

        [Fact]
        public void AnUnwrappedCarrierTakesThePetAndKeepsItBehindItsShutDoor() {
            Enter(ShoppingMall);
            // A gift that carries a pet behind a small door, as a prefab would hold it.
            ItemDraggable carrier = Spawn(Assets.ToyBoxItemId, Floor, new Vector2(-2, -3));
            PetCarrierSlot slot = Kit.Add<PetCarrierSlot>(Kit.Box(Kit.Go("CarrierSlot", carrier.transform, 0, 0.5f), 1.2f, 1f).gameObject,
                ("door", Kit.Add<PetShopSmallDoorAnimation>(Kit.Go("CarrierDoor", carrier.transform, 0.6f, 0.5f))));
            Set(carrier, ("ownedAreas", new List<ActionArea> { slot }));
            slot.SetOwner(carrier);
            ItemDraggable pet = Spawn(Assets.PetItemId, Floor, new Vector2(2, -3.5f));
            // Wraps the carrier as a blue mall gift, then taps the centre of its collider to open
            // it, giving each step half a second.
            void WrapAndTapOpen() {
                carrier.EffectManager.WrapItem(WrapEffectType.ShoppingMallGiftBlue, false);
                EngineHost.Run(0.5f);
                Tap(carrier.GetComponent<Collider2D>().bounds.center);
                EngineHost.Run(0.5f);
            }

            WrapAndTapOpen();
            // After the first unwrap, the carrier's slot takes the pet.
            Move(pet, slot.transform.position);
            EngineHost.Run(0.5f);
            Assert.Equal(new SaveableObject[] { pet }, slot.PossessedObjects);

            // After a second wrap and tap the door is shut, so dragging the pet away leaves it in
            // the slot.
            WrapAndTapOpen();
            Move(pet, new Vector2(3, -3.5f));
            Assert.Equal(new SaveableObject[] { pet }, slot.PossessedObjects);
        }
    }
}
