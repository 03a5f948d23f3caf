/*
 * Checks the town save across scene changes: items rebuilt where they were left, dock animals
 * carried from scene to scene, consumed items returned to their home scene, drink fill state,
 * detection of a save written by another game, and loading of an older save file. Tests move
 * between ShoppingMall and ClothesStore with Enter and read the stored records back through
 * SaveDataManager.LoadData(true).
 */
using System.IO;
using System.Linq;
using DRATEREX.Town.Core;
using Example;
using UnityEngine;
using Xunit;

namespace Town.Tests {
    public class SaveTests : EngineTest {
        /// <summary>
        /// Finds an area by GameObject name in the current scene; if no such object exists,
        /// GetComponent is called on null and throws.
        /// </summary>
        private static ActionAreaAttach Area(string name) => GameObject.Find(name).GetComponent<ActionAreaAttach>();

        private string SaveFile => Path.Combine(DataPath, "SaveData", "TownSaveData.json");

        [Fact]
        public void ItemsComeBackWhereTheyWereAfterTheSceneIsBuiltAgain() {
            Enter(ShoppingMall);
            ItemDraggable onTable = Spawn(Assets.ToyBoxItemId, Area("TableTop"), new Vector2(4.5f, -0.8f));
            ItemDraggable onFloor = Spawn(Assets.BreadItemId, Floor, new Vector2(-2, -3.5f));
            string tableId = onTable.UniqueDataID, floorId = onFloor.UniqueDataID;

            Enter(ClothesStore);
            // Items belong to the scene they were placed in, so the table box must not appear in
            // ClothesStore.
            Assert.DoesNotContain(Object.FindObjectsOfType<ItemDraggable>(), i => i.UniqueDataID == tableId);
            Enter(ShoppingMall);

            ItemDraggable[] items = Object.FindObjectsOfType<ItemDraggable>();
            // Single also fails on duplicates, so coming back must not double the item.
            ItemDraggable box = items.Single(i => i.UniqueDataID == tableId);
            Assert.Equal("TableTop", box.transform.parent.name);
            // Positions are compared within a small distance because they pass through float
            // storage.
            Assert.True(Vector3.Distance(new Vector3(4.5f, -0.8f, 0), box.transform.position) < 1e-3f);
            Assert.True(Vector3.Distance(new Vector3(-2, -3.5f, 0), items.Single(i => i.UniqueDataID == floorId).transform.position) < 1e-3f);
            // The bread is stored with the consumable record type, not the plain item record.
            Assert.IsType<ConsumeableSaveData>(SaveDataManager.LoadData(true).ItemData[floorId]);
        }

        [Fact]
        public void TheDocksAnimalsFollowFromSceneToSceneAndStayWhereTheyAreTakenOut() {
            Enter(ShoppingMall);
            Animal animal = (Animal)Spawn(Assets.AnimalItemId, Area("DockArea"), Vector2.zero);
            Assert.Contains(animal, Area("DockArea").PossessedObjects);
            string id = animal.UniqueDataID;

            // The dock animal is expected in ClothesStore's DockArea under the same id.
            Enter(ClothesStore);

            ItemDraggable docked = (ItemDraggable)Area("DockArea").PossessedObjects.Single(o => o.UniqueDataID == id);
            // Interrupting the dock's action and forcing the floor to take the animal moves it out
            // of the dock, and after a round trip it must still be on the ClothesStore floor.
            Area("DockArea").InterruptAction(docked);
            Floor.ForceTriggerAction(docked, new Vector2(1, -3));
            Enter(ShoppingMall);
            Enter(ClothesStore);

            Assert.Contains(Floor.PossessedObjects, o => o.UniqueDataID == id);
        }

        [Fact]
        public void AnItemUsedUpAwayFromHomeIsSavedThereAndReturnedHome() {
            Enter(ClothesStore);
            ItemConsumable bread = (ItemConsumable)Spawn(Assets.BreadItemId, Floor, new Vector2(1, -3));
            // The bread is spawned in ClothesStore but given ShoppingMall as its home.
            bread.SaveData.DefaultLocationId = ShoppingMall;
            string id = bread.UniqueDataID;
            // The floor's action is interrupted before Consume, so the bread is no longer held by
            // the floor.
            Floor.InterruptAction(bread);
            bread.Consume();

            Enter(ShoppingMall);
            ItemDraggable home = Object.FindObjectsOfType<ItemDraggable>().Single(i => i.UniqueDataID == id);
            // At home the bread is active again and sits on the ShoppingMall floor.
            Assert.Equal(ObjectState.Active, home.CurrentState);
            Assert.Same(Floor, home.transform.parent.GetComponent<ActionAreaAttach>());

            Enter(ClothesStore);
            // The used-up copy is not rebuilt in ClothesStore.
            Assert.DoesNotContain(Object.FindObjectsOfType<ItemDraggable>(), i => i.UniqueDataID == id);
        }

        [Fact]
        public void ADrinkSavedEmptyIsLoadedEmptyEvenOneThatIsNeverUsedUp() {
            Enter(ShoppingMall);
            ItemDrinkable bottle = (ItemDrinkable)Spawn(Assets.SodaCupItemId, Floor, new Vector2(1, -3));
            Kit.Set(bottle, ("isConsumable", false)); // a drink that tips and pours rather than being emptied
            // The record is taken while the bottle is still empty, before Fill.
            DrinkableSaveData empty = (DrinkableSaveData)bottle.GetSaveData();
            bottle.Fill(new Color(1, 0, 0, 1), false);

            // Applying the empty record must empty the bottle and hide the Liquid renderer, even
            // though this drink is not consumable.
            bottle.ApplySaveData(empty);

            Assert.True(bottle.IsEmpty);
            Assert.False(bottle.transform.Find("Liquid").GetComponent<MeshRenderer>().enabled);
        }

        [Fact]
        public void ASaveWrittenByAnotherGameOfTheTownIsNoticed() {
            Enter(ShoppingMall);
            SaveDataManager.SaveData(SaveDataManager.LoadData());
            // A save written by this game does not count as an outside change.
            Assert.False(SaveDataManager.IsDataModifiedOutside());

            // A save written as another game is noticed, and SaveDataModifier marks the data as
            // this game's again.
            AsAnotherGame(() => SaveDataManager.SaveData(SaveDataManager.LoadData()));
            Assert.True(SaveDataManager.IsDataModifiedOutside());

            SaveDataManager.SaveDataModifier();
            Assert.False(SaveDataManager.IsDataModifiedOutside());
        }

        [Fact]
        public void AnOldSaveIsMigratedAndItsItemsKeepTheirTypes() {
            // A save file is written by hand before any load, and the $type fields name the record
            // classes that loading must keep.
            Directory.CreateDirectory(Path.GetDirectoryName(SaveFile));
            File.WriteAllText(SaveFile, "{\"LastModifier\": \"Mall\", \"ItemData\": {\"20000OLDBREAD\": {\"$type\": \"ConsumeableSaveData\", \"UniqueId\": \"20000OLDBREAD\", \"ItemId\": 301, \"foodType\": \"Bread\"}, \"20000OLDBOX01\": {\"$type\": \"ItemSaveData\", \"UniqueId\": \"20000OLDBOX01\", \"ItemId\": 20346}}}");

            SaveDatabase database = SaveDataManager.LoadData(true);

            Assert.IsType<ConsumeableSaveData>(database.ItemData["20000OLDBREAD"]);
            // The foodType stored as a string must load as the matching enum value.
            Assert.Equal(FoodItemTypes.Bread, ((ConsumeableSaveData)database.ItemData["20000OLDBREAD"]).foodType);
            Assert.IsType<ItemSaveData>(database.ItemData["20000OLDBOX01"]);
        }
    }
}
