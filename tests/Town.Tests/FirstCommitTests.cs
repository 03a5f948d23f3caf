/*
 * Covers save-text migration and some toy-store parts. SaveMigrationTests needs no engine: it
 * hands old save text to TryParseSaveData and checks that bare $type names get the
 * DRATEREX.Town.Core namespace, while names that already have it are left alone. ToyStoreTests
 * builds objects with new GameObject and checks four things: a vehicle's driving, braking and tyre
 * turn, a background switcher, a random point on an edge collider, and a fly area's bounds.
 */
using System.Linq;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using UnityEngine;
using Xunit;
using static Example.Kit;

namespace Town.Tests {
    public class SaveMigrationTests {
        [Fact]
        public void OldSaveTextGetsNamespacedTypes() {
            // BookSavaData must come out as BookSaveData. DockData already has the namespace, and
            // the last assert checks it is not prefixed twice.
            string old = "{\"ItemData\": [{\"$type\": \"AnimalSaveData\"}, {\"$type\": \"BookSavaData\"}, {\"$type\": \"DRATEREX.Town.Core.DockData\"}]}";

            string migrated = SaveDataParseManager.TryParseSaveData(old);

            Assert.Contains("\"$type\": \"DRATEREX.Town.Core.AnimalSaveData\"", migrated);
            Assert.Contains("\"$type\": \"DRATEREX.Town.Core.BookSaveData\"", migrated);
            Assert.Contains("\"$type\": \"DRATEREX.Town.Core.DockData\"", migrated);
            Assert.DoesNotContain("Core.DRATEREX", migrated);
        }

        [Fact]
        public void OldSaveTaggedVersionZeroGetsNamespacedTypes() {
            // Text tagged with version 000 is migrated the same way.
            string migrated = SaveDataParseManager.TryParseSaveData("{\"dataVersionNo\": \"000\", \"ItemData\": [{\"$type\": \"AnimalSaveData\"}]}");

            Assert.Contains("\"$type\": \"DRATEREX.Town.Core.AnimalSaveData\"", migrated);
        }
    }

    public class ToyStoreTests : EngineTest {
        [Fact]
        public void TrainVehicleAcceleratesThenBrakesToRestAndTurnsItsTyres() {
            MallVehicleTyre tyre = new GameObject("tyre").AddComponent<MallVehicleTyre>();
            tyre.gameObject.AddComponent<SpriteRenderer>().sprite = Blank(1, 1);
            MallVehicle train = new GameObject("train").AddComponent<MallVehicle>();
            // Accelerating at 4 reaches the top speed of 2 in 0.5 s and covers 0.5 units. The next
            // 0.5 s at speed 2 adds 1, so x is about 1.5 after one second.
            Set(train, ("maxSpeed", 2f), ("acceleration", 4f), ("tyres", new[] { tyre }));

            train.StartDrive(false);
            EngineHost.Run(1f);
            float afterDriving = train.transform.position.x;
            // The tyre turns clockwise, so its z angle sits just under 360. Subtracting 360 gives
            // the negative turn.
            float turned = tyre.transform.localEulerAngles.z - 360f;
            train.StopDrive();
            // 0.5 is 2² / (2 · 4), the distance to stop from speed 2 when braking at rate 4. The
            // train must then also move about that far after StopDrive.
            float stopping = train.StoppingDistance();
            EngineHost.Run(1f);

            Assert.InRange(afterDriving, 1.4f, 1.6f);
            Assert.Equal(0.5f, stopping, 2);
            Assert.InRange(train.transform.position.x, afterDriving + 0.45f, afterDriving + 0.55f);
            // For 1.5 units at radius 0.5, the expected turn is -3 rad, about -172 degrees.
            Assert.Equal(-afterDriving / 0.5f * Mathf.Rad2Deg, turned, 0.1f); // the tyre, 1 wide, rolls clockwise over the distance travelled right

            float rest = train.transform.position.x;
            // Once stopped, the train stays at the same x.
            EngineHost.Run(0.5f);
            Assert.Equal(rest, train.transform.position.x);

            // StartDrive(true) drives toward smaller x.
            train.StartDrive(true);
            EngineHost.Run(0.5f);
            Assert.True(train.transform.position.x < rest);
        }

        [Fact]
        public void StageBackgroundChangeShowsExactlyOneNewBackground() {
            GameObject[] backgrounds = Enumerable.Range(0, 3).Select(i => new GameObject("bg" + i)).ToArray();
            ToyStoreStageBGSwitchHelper stage = new GameObject("stage").AddComponent<ToyStoreStageBGSwitchHelper>();
            Set(stage, ("backgrounds", backgrounds));

            // Ten changes in a row. Each must move to a different index and leave only that
            // background active.
            for (int i = 0; i < 10; i++) {
                int before = stage.CurrentIndex;
                stage.ChangeBackground();
                Assert.NotEqual(before, stage.CurrentIndex);
                Assert.Equal(new[] { stage.CurrentIndex }, Enumerable.Range(0, 3).Where(b => backgrounds[b].activeSelf));
            }
        }

        [Fact]
        public void ARandomPointOnAnUprightEdgeLiesOnThatEdge() {
            EdgeCollider2D edge = new GameObject("edge").AddComponent<EdgeCollider2D>();
            // The edge runs from y -1 to y 3 at local x 2. With the object at x 1, the point must
            // lie at world x 3, and y stays in -1 to 3 because there is no y offset.
            edge.points = new[] { new Vector2(2, -1), new Vector2(2, 3) };
            edge.transform.position = new Vector3(1, 0, 0);

            Vector2 point = StreetUtils.GetRandomPointFromEdgeCollider2d(edge);

            Assert.Equal(3f, point.x, 3);
            Assert.InRange(point.y, -1f, 3f);
        }

        [Fact]
        public void RocketFlyAreaHoldsPointsInsideItsColliderOnly() {
            ToyStoreRocketFlyArea area = new GameObject("fly area").AddComponent<ToyStoreRocketFlyArea>();
            // A 4 by 2 box centred at x 10 spans x 8 to 12 and y -1 to 1. So (11.5, 0.5) is inside
            // and (12.5, 0) is outside.
            area.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(4, 2);
            area.transform.position = new Vector3(10, 0, 0);

            Assert.True(area.IsInFlyArea(new Vector3(11.5f, 0.5f, 0)));
            Assert.False(area.IsInFlyArea(new Vector3(12.5f, 0, 0)));
        }
    }
}
