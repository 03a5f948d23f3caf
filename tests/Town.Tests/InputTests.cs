/*
 * Exercises touch input in the ShoppingMall scene: taps on tappables, drag events behind a
 * distance threshold, moving an item with the finger, choosing the front one of overlapping items,
 * draw order of dragged items, and floor drags that scroll the camera or are ignored while input
 * is off. Most tests use EngineTest's Tap and Drag helpers, and one feeds finger phases frame by
 * frame through EngineHost.Frame when something has to happen between the move and the release.
 */
using DPCommon;
using DRATEREX.Town.Core;
using Example;
using SVGImporter;
using UnityEngine;
using Xunit;

namespace Town.Tests {
    public class InputTests : EngineTest {
        /// <summary>
        /// Every item test spawns this same toy box item.
        /// </summary>
        private const int Box = Assets.ToyBoxItemId;

        [Fact]
        public void TapOnATappableRaisesItsEventAndATapBesideItDoesNot() {
            Enter(ShoppingMall);
            StreetSVGAnimator revolvingDoor = GameObject.Find("RevolvingDoor").GetComponent<StreetSVGAnimator>();

            // This point lies beside the revolving door, so the tap must leave it still; the next
            // tap lands on the door and must start its animation.
            Tap(new Vector2(12, -3.6f));
            Assert.False(revolvingDoor.isPlaying);

            Tap(new Vector2(12, 0.5f));
            Assert.True(revolvingDoor.isPlaying);
        }

        [Fact]
        public void ATappableWithOnlyADragEventRaisesItOnceTheFingerMovesPastTheThreshold() {
            Enter(ShoppingMall);
            // Builds a lever whose only action is a drag event wired to
            // StreetSVGAnimator.LastFrame, so a drag that counts leaves the pulled frame showing.
            GameObject lever = Kit.Go("Lever", null, 0, 2);
            Kit.Box(lever, 1, 1);
            lever.AddComponent<DPRaycastReceiver>();
            SVGRenderer art = Kit.VectorArt(lever, Kit.Svg("Lever_Up", 1, 1), "FrontPlan");
            SVGAsset pulled = Kit.Svg("Lever_Down", 1, 1);
            StreetSVGAnimator frames = Kit.Add<StreetSVGAnimator>(lever, ("frames", new[] { art.vectorGraphics, pulled }), ("playOnAwake", false));
            DPRaycastHitEvent drag = new DPRaycastHitEvent();
            drag.AddPersistentListener(frames, nameof(StreetSVGAnimator.LastFrame));
            Kit.Add<ObjectTappable>(lever, ("sortedRendererController", Kit.Sorted(lever, art.meshRenderer)),
                ("sortedRendererControllerType", ObjectTappable.SortedRendererControllerType.Own),
                ("TouchDragAction", drag), ("dragEventTriggerDistance", 0.5f)).Initialize();

            // The finger travels 2 units, past the 0.5 trigger distance, so the drag event fires.
            Drag(new Vector2(0, 2), new Vector2(2, 2));

            Assert.Same(pulled, art.vectorGraphics);
        }

        [Fact]
        public void DragMovesAnItemByTheFingersWayOnThePlane() {
            Enter(ShoppingMall);
            ItemDraggable box = Spawn(Box, Floor, new Vector2(-3, -3));
            Vector3 camera = Camera.main.transform.position;

            // The box starts at (-3, -3) and the finger moves from (-3, -2.5) to (0, -3.5), a
            // shift of (3, -1), so the box must end at (0, -4).
            Drag(new Vector2(-3, -2.5f), new Vector2(0, -3.5f));

            Assert.Equal(new Vector3(0, -4f, 0), box.transform.position);
            Assert.Same(Floor, box.LastArea);
            // Dragging an item must not scroll the camera.
            Assert.Equal(camera, Camera.main.transform.position);
        }

        [Fact]
        public void AnItemDeregisteredWhileDraggedNoLongerCountsAsDragged() {
            Enter(ShoppingMall);
            ItemDraggable first = Spawn(Box, Floor, new Vector2(-3, -3));
            ItemDraggable second = Spawn(Box, Floor, new Vector2(3, -3));
            // Holds one finger on the item in separate frames for Began, Moved and Ended, grabbing
            // half a unit above its position and moving 30 screen pixels. It reads the item's
            // order in layer while dragged and runs meanwhile between the move and the release.
            int OrderWhileDragged(ItemDraggable item, System.Action meanwhile) {
                Vector2 at = Kit.ToScreen(item.transform.position + new Vector3(0, 0.5f)), on = at + new Vector2(30, 0);
                EngineHost.Frame(1f / 60f, new[] { Kit.Finger(at, TouchPhase.Began) });
                EngineHost.Frame(1f / 60f, new[] { Kit.Finger(on, TouchPhase.Moved) });
                int order = item.GetOrderInLayer();
                meanwhile();
                EngineHost.Frame(1f / 60f, new[] { Kit.Finger(on, TouchPhase.Ended) });
                return order;
            }
            // The order the second item gets while dragged alone is the baseline.
            int alone = OrderWhileDragged(second, () => { });

            // The first item is deregistered from the front plan while it is still being dragged.
            OrderWhileDragged(first, () => ItemDraggableFrontPlan.GetInstance().DeregisterItemDraggable(first));

            // Getting the baseline order again shows that the deregistered item no longer takes a
            // dragged slot.
            Assert.Equal(alone, OrderWhileDragged(second, () => { }));
            // Saving after the mid-drag deregistration must complete without an exception.
            LocalSceneManager.Instance.SaveSceneData();
        }

        [Fact]
        public void OnlyTheFrontItemOfTwoOverlappingOnesIsTaken() {
            Enter(ShoppingMall);
            ItemDraggable back = Spawn(Box, Floor, new Vector2(0, -1.8f));
            ItemDraggable front = Spawn(Box, Floor, new Vector2(0, -2.2f));
            // The lower box must be drawn in front, by order in layer or by sorting layer.
            Assert.True(front.GetOrderInLayer() > back.GetOrderInLayer() || front.GetSortingLayerValue() > back.GetSortingLayerValue());

            // The grab point at y -1.5 falls on both boxes, and only the front one may move the 3
            // units right.
            Drag(new Vector2(0, -1.5f), new Vector2(3, -1.5f));

            Assert.Equal(3f, front.transform.position.x, 3);
            Assert.Equal(0f, back.transform.position.x, 3);
        }

        [Fact]
        public void DisabledInputReachesNobodyAndADragOnTheFloorScrollsTheCamera() {
            Enter(ShoppingMall);
            ItemDraggable box = Spawn(Box, Floor, new Vector2(-3, -3));

            // While input is disabled, neither the drag on the box nor the drag on the floor has
            // any effect.
            DPInput.Instance.DisableInput();
            Drag(new Vector2(-3, -2.5f), new Vector2(0, -3.5f));
            Drag(new Vector2(6, -1), new Vector2(2, -1));
            Assert.Equal(-3f, box.transform.position.x, 3);
            Assert.Equal(0f, Camera.main.transform.position.x, 3);

            DPInput.Instance.EnableInput();
            // With input back on, dragging the floor 4 units left moves the camera from 0 to 4.
            Drag(new Vector2(6, -1), new Vector2(2, -1));
            Assert.Equal(4f, Camera.main.transform.position.x, 2);

            // A much longer drag is stopped at a limit of 20 minus 5 times the screen's
            // width-to-height ratio, so the expected x depends on the screen size.
            Drag(new Vector2(6, -1), new Vector2(-30, -1));
            Assert.Equal(20f - 5f * Screen.width / Screen.height, Camera.main.transform.position.x, 2);
        }
    }
}
