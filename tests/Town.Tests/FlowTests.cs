/*
 * Follows the app through scenes and app pauses. It covers the start scene and its play button,
 * opening through a townmall link, saving on pause, and rebuilding after another game changed the
 * save. It also checks the home button's position and a purchase the store does not grant. Launch
 * returns the names of the scenes shown, which the tests compare. AsAnotherGame edits the save
 * while this game is paused.
 */
using System.Collections.Generic;
using System.Linq;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Town.Tests {
    public class FlowTests : EngineTest {
        private const string Mall = "ShoppingMall";

        [Fact]
        public void TheStartSceneIntroPlaysThenThePlayButtonEntersTheMallAndEscapeThereQuits() {
            List<string> shown = Launch(2);
            // Without a link, start-up passes through TownGlobalStart and DPStarter before the
            // start scene.
            Assert.Equal(new[] { "TownGlobalStart", "DPStarter", LocationTypeHelper.StartSceneName }, shown);
            // A tap one second into the intro does nothing, and the start scene stays active.
            Tap(StartScene.PlayButtonPosition);
            EngineHost.Run(1);
            Assert.Equal(LocationTypeHelper.StartSceneName, SceneManager.GetActiveScene().name);

            // After seven more seconds, the same tap enters the mall, where a toy box is present.
            EngineHost.Run(7, 1f / 30f);
            Tap(StartScene.PlayButtonPosition);
            EngineHost.Run(2);
            Assert.Equal(Mall, SceneManager.GetActiveScene().name);
            Assert.Contains(Object.FindObjectsOfType<ItemDraggable>(), i => i.ItemId == Assets.ToyBoxItemId);

            StartSession();
            Launch(9);
            // Escape in the main scene quits the app.
            EngineHost.Frame(1f / 30f, null, KeyCode.Escape);
            Assert.True(EngineHost.HasQuit);
        }

        [Fact]
        public void AGameOpenedThroughAPortalGoesStraightToTheMainSceneAndAgainAtEachArrival() {
            // With the link set before launch, start-up ends in the mall and skips both DPStarter
            // and the start scene.
            EngineHost.AbsoluteURL = "townmall://open";

            List<string> shown = Launch(3);

            Assert.Equal(Mall, shown.Last());
            Assert.DoesNotContain(LocationTypeHelper.StartSceneName, shown);
            Assert.DoesNotContain("DPStarter", shown);

            Enter(ClothesStore);
            // A plain pause and resume keeps the current scene, the clothes store.
            EngineHost.Pause(true);
            EngineHost.Pause(false);
            EngineHost.Run(1);
            Assert.Equal("ClothesStore", SceneManager.GetActiveScene().name);

            string id = Spawn(Assets.ToyBoxItemId, Floor, new Vector2(1, -3)).UniqueDataID;
            EngineHost.Pause(true);
            // While paused, the clothes store's data is removed from the save. Setting the link
            // again makes the resume go to the mall, and the box spawned in the store is gone from
            // the save.
            AsAnotherGame(() => {
                SaveDatabase other = SaveDataManager.LoadData();
                other.RemoveDataOfScene(ClothesStore);
                SaveDataManager.SaveData(other);
            });
            EngineHost.AbsoluteURL = "townmall://open";
            EngineHost.Pause(false);
            EngineHost.Run(1);
            Assert.Equal(Mall, SceneManager.GetActiveScene().name);
            Assert.False(SaveDataManager.LoadData(true).ItemData.ContainsKey(id));
        }

        [Fact]
        public void APauseSavesTheSceneAndAResumeAfterAnotherGameWroteTheSaveRebuildsIt() {
            Enter(ShoppingMall);
            string id = Spawn(Assets.ToyBoxItemId, Floor, new Vector2(-3, -3)).UniqueDataID;

            // Pausing writes the spawned box to the save.
            EngineHost.Pause(true);
            Assert.True(SaveDataManager.LoadData(true).ItemData.ContainsKey(id));

            AsAnotherGame(() => {
                SaveDatabase other = SaveDataManager.LoadData();
                other.RemoveDataOfScene(ShoppingMall);
                SaveDataManager.SaveData(other);
            });
            // Resuming after the mall's data was removed rebuilds the mall, and the box is not
            // there.
            EngineHost.Pause(false);
            EngineHost.Run(1);

            Assert.Equal(Mall, SceneManager.GetActiveScene().name);
            Assert.DoesNotContain(Object.FindObjectsOfType<ItemDraggable>(), i => i.UniqueDataID == id);
        }

        [Fact]
        public void TheHomeButtonSlidesInToTheSameCornerAfterASecondInitialize() {
            Enter(ShoppingMall);
            EngineHost.Run(2.5f);
            MainUIButton home = Object.FindObjectOfType<MainUIButton>();
            Vector3 corner = home.transform.localPosition;

            // A second Initialize and Toggle must slide the button back to the same local
            // position.
            home.Initialize();
            home.Toggle(true);
            EngineHost.Run(2.5f);

            Assert.Equal(corner, home.transform.localPosition);
        }

        [Fact]
        public void TheStoreAnswersUnpaidSoTheCinemaRopeStaysClosed() {
            Enter(ShoppingMall);
            MallFloor3CinemaRope rope = new GameObject("CinemaRope").AddComponent<MallFloor3CinemaRope>();
            rope.Initialize();
            bool announced = false;
            // Set only if the purchase event fires. The store answers unpaid, so it must stay
            // false, the item stays unbought and the rope stays active.
            IAPManager.Instance.OnItemPurchased += type => announced = true;

            IAPManager.Instance.Purchase(IAPItemType.MallCinema);
            AnswerParentsGate();
            EngineHost.Run(0.5f);

            Assert.False(announced);
            Assert.False(IAPManager.Instance.IsItemBought(IAPItemType.MallCinema));
            Assert.True(rope.gameObject.activeSelf);
        }
    }
}
