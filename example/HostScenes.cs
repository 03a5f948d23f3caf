// The host's scenes: the objects each scene file of the game would hold, with their fields set.
using System;
using System.Collections.Generic;
using DG.Tweening;
using DPCommon;
using DRATEREX.Starter2;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using SVGImporter;
using UnityEngine;
using static Example.Kit;

namespace Example {
    /// <summary>
    /// Every scene is built in code when it loads: a camera, a tree of game objects, and components
    /// whose fields are filled from the name and value pairs passed to Add and Set. The floor
    /// scenes share one skeleton (BuildFloor) and differ only in the content callback that fills
    /// it.
    /// </summary>
    public static class HostScenes {
        /// <summary>
        /// Half the camera's view height in world units. The view spans y from -5 to 5, the camera
        /// bounds and drag area are 10 high, and the dock sits just below the bottom edge.
        /// </summary>
        public const float ViewHalfHeight = 5f;

        /// <summary>Registers the scenes in build order.</summary>
        public static void Register() {
            // The registration order is the build order given in the summary. Program.Start loads
            // index 0, so moving a line changes which scene starts the game.
            EngineHost.RegisterScene("TownGlobalStart", () => Go("TownGlobalStart").AddComponent<TownGlobalStart>());
            EngineHost.RegisterScene("DPStarter", () => Go("DPStarter").AddComponent<DPStarter>());
            EngineHost.RegisterScene(LocationTypeHelper.StartSceneName, StartScene.Build);
            // The scene name is the enum member's name, the same enum that gives the ids at
            // ShoppingMallId and ClothesStoreId, so names and ids stay matched.
            EngineHost.RegisterScene(DRATEREX.Town.Core.MallScenes.ShoppingMall.ToString(), () => BuildFloor(ShoppingMallFloor));
            EngineHost.RegisterScene(DRATEREX.Town.Core.MallScenes.ClothesStore.ToString(), () => BuildFloor(ClothesStoreFloor));
            EngineHost.RegisterScene(LocationTypeHelper.SharedStreetSceneName, BuildSharedStreet);
            CrossPromotionScenes.Register();
        }

        /// <summary>The main camera of a scene: it reads touches for the raycast receivers.</summary>
        public static Camera SceneCamera(float x = 0, float y = 0) {
            GameObject go = Go("Main Camera", null, x, y);
            // The camera is pulled back to z = -10 so the z = 0 plane that Static and the art use
            // lies in front of it.
            go.transform.position = new Vector3(x, y, -10);
            // The MainCamera tag is what lets Camera.main find this camera, and both
            // DPDrag2D.FingerPoint and Program.Look fall back to Camera.main.
            go.tag = "MainCamera";
            Camera camera = go.AddComponent<Camera>();
            // An orthographic size is half the view height, so this gives the 10-unit-high view
            // that ViewHalfHeight describes.
            camera.orthographicSize = ViewHalfHeight;
            go.AddComponent<DPRaycastCamera>();
            return camera;
        }

        /// <summary>What every floor of the mall holds: camera, scene manager, floor, dock, front plan, builder, sounds.</summary>
        public sealed class Floor {
            /// <summary>
            /// The area the scene's static objects stand on. Static adds each one to its
            /// PossessedObjects.
            /// </summary>
            public ActionAreaAttach floorArea;
            /// <summary>
            /// The Objects child that carries the ObjectInitializer. The revolving door is placed
            /// under it, while Static objects go under the scene root beside the floor.
            /// </summary>
            public Transform root;
            /// <summary>
            /// The id container built for this floor. Every door on the floor receives it.
            /// </summary>
            public SceneUidHelper uids;
        }

        /// <summary>
        /// A scene id is the game's enum value plus the scene's enum value. Both are enum casts, so
        /// the sum is a compile-time constant.
        /// </summary>
        private const int ShoppingMallId = (int)Games.Mall + (int)DRATEREX.Town.Core.MallScenes.ShoppingMall;
        private const int ClothesStoreId = (int)Games.Mall + (int)DRATEREX.Town.Core.MallScenes.ClothesStore;
        /// <summary>
        /// Each door's static data id. The same string names the door in the uid containers, which
        /// is how a container ties a door to its scene.
        /// </summary>
        private const string MallToStoreDoor = "S-ShoppingMallClothesDoor", StoreToMallDoor = "S-ClothesStoreMallDoor";

        /// <summary>
        /// The scenes' id containers, one per floor, each with the door that leads from it to the
        /// other floor: an animal sent through a door arrives at the way back.
        /// </summary>
        private static SceneUidHelper SceneUids(Transform parent) {
            // Every floor builds both containers, so each scene knows the door ids of both sides.
            GameObject go = Go("SceneUidHelper", parent);
            // Each container sits on its own child, named after its scene id, and lists one door:
            // the door on that scene and the scene it leads to.
            SceneUidContainer Container(int sceneId, DoorAreaID door) =>
                Add<SceneUidContainer>(Go("Uids " + sceneId, go.transform), ("sceneId", sceneId), ("doorAreaIDs", new List<DoorAreaID> { door }));
            return Add<SceneUidHelper>(go, ("uidContainers", new List<SceneUidContainer> {
                Container(ShoppingMallId, new DoorAreaID("Clothes store door", MallToStoreDoor, ClothesStoreId)),
                Container(ClothesStoreId, new DoorAreaID("Mall door", StoreToMallDoor, ShoppingMallId))
            }));
        }

        private static void BuildFloor(Action<Floor> content) {
            // The camera comes first because the CameraController and the dock below both need it.
            Camera camera = SceneCamera();
            GameObject root = Go("Scene");
            GameObject initializer = Go("Objects", root.transform);
            initializer.AddComponent<ObjectInitializer>();

            // The camera bounds are x -20..20 and y -5..5. That is the full view height, so the
            // camera can only pan sideways. The floor rect is y -4.5..0.5.
            CameraController cameraController = Add<CameraController>(camera.gameObject,
                ("mainCamera", camera),
                ("cameraBounds", new Rect(-20, -ViewHalfHeight, 40, 2 * ViewHalfHeight)),
                ("floorArea", new Rect(-20, -4.5f, 40, 5)));

            // At y = -2 with a 5-high box, the floor covers y -4.5 to 0.5 if the box is centred,
            // which matches the controller's floor rect.
            GameObject floorGo = Go("Floor", root.transform, 0, -2f);
            Box(floorGo, 40, 5);
            ActionAreaAttach floor = Add<ActionAreaAttach>(floorGo, ("sortOnFloor", true));

            // The drag area is a 40 by 10 box, the same as the camera bounds. It is switched off
            // so it takes no touches, and DPPlane only uses it as its shape.
            BoxCollider2D dragArea = Box(Go("DragArea", root.transform), 40, 2 * ViewHalfHeight);
            dragArea.enabled = false;
            DPPlane plane = Add<DPPlane>(Go("DragPlane", root.transform), ("area", dragArea));

            // Dragged items in the front plan are parented to the separate FrontPlanItems
            // transform, not to the front plan object itself.
            ItemDraggableFrontPlan frontPlan = Add<ItemDraggableFrontPlan>(Go("FrontPlan", root.transform), ("frontPlanTransform", Go("FrontPlanItems", root.transform).transform));
            SceneSoundPlayer soundPlayer = Add<SceneSoundPlayer>(Go("SceneSounds", root.transform));
            Sounds.AddList(soundPlayer.gameObject, Sounds.SceneSoundNames);

            // The dock is built before the scene builder because the builder is given the dock.
            AnimalDock dock = BuildDock(root.transform, camera, cameraController);
            SceneBuilder builder = Add<SceneBuilder>(Go("SceneBuilder", root.transform), ("animalDock", dock));

            // The scene manager on the root is handed every part built above. It must exist before
            // the content callback runs.
            Add<LocalSceneManager>(root,
                ("staticDataID", "S-Scene"),
                ("ownedAreas", new List<ActionArea> { floor }),
                ("dragPlane", plane),
                ("animalDock", dock),
                ("frontPlan", frontPlan),
                ("sceneBuilder", builder),
                ("cameraController", cameraController),
                ("soundPlayer", soundPlayer));

            // The content goes in last, once the manager, dock and floor exist, and gets this
            // floor's freshly built id container.
            content(new Floor { floorArea = floor, root = initializer.transform, uids = SceneUids(root.transform) });
        }

        private static AnimalDock BuildDock(Transform parent, Camera camera, CameraController cameraController) {
            // At y = -6.5 the 3-high dock spans -8 to -5, just under the bottom of the view.
            GameObject dockGo = Go("AnimalDock", parent, 0, -ViewHalfHeight - 1.5f);
            Box(dockGo, 20, 3);
            dockGo.AddComponent<DPRaycastReceiver>();
            SoundPlayer dockSounds = Add<SoundPlayer>(Go("DockSounds", dockGo.transform));
            Sounds.AddList(dockSounds.gameObject, new[] { "AnimalDockButton" });

            GameObject areaGo = Go("DockArea", dockGo.transform);
            Box(areaGo, 20, 3);
            AnimalDockArea dockArea = Add<AnimalDockArea>(areaGo, ("itemParent", Go("DockAnimals", areaGo.transform).transform));

            // The button has its own root under the scene, not under the dock, so it stays put at
            // (-8, -4.3) inside the view's bottom-left whatever the dock does.
            GameObject buttonGo = Go("DockButton", Go("DockButtonRoot", parent).transform, -8, -ViewHalfHeight + 0.7f);
            buttonGo.transform.parent.gameObject.AddComponent<ObjectInitializer>();
            Box(buttonGo, 1.2f, 1.2f);
            buttonGo.AddComponent<DPRaycastReceiver>();
            // The art drawn at first is also used as svgOpen; svgClose is a second graphic of the
            // same 1.2 by 1.2 size as the hit box.
            SVGRenderer buttonArt = VectorArt(buttonGo, Svg("dock_open", 1.2f, 1.2f), "Dock", 10);
            AnimalDockButton button = Add<AnimalDockButton>(buttonGo,
                ("svgRender", buttonArt), ("svgOpen", buttonArt.vectorGraphics), ("svgClose", Svg("dock_close", 1.2f, 1.2f)),
                ("scaleCurve", new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1))));
            Tappable(buttonGo, buttonArt, button, nameof(AnimalDockButton.OnTouch));

            return Add<AnimalDock>(dockGo,
                ("staticDataID", "S-Dock"),
                ("ownedAreas", new List<ActionArea> { dockArea }),
                ("cameraController", cameraController),
                ("targetCamera", camera),
                ("soundPlayer", dockSounds),
                ("animalDockArea", dockArea),
                ("animalDockButton", button));
        }

        /// <summary>A tappable sorted by its art, whose tap calls the named method of the target.</summary>
        public static ObjectTappable Tappable(GameObject go, SVGRenderer art, UnityEngine.Object target, string method) {
            // ObjectTappable keeps its sorting mode type and its touch event non-public, so both
            // are reached by reflection. If those names are renamed, this throws while the scene
            // is being built.
            const System.Reflection.BindingFlags hidden = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            object sortByRenderer = Enum.Parse(typeof(ObjectTappable).GetNestedType("ObjectTappableSortingMode", hidden), "SortingRenderer");
            ObjectTappable tappable = Add<ObjectTappable>(go, ("sortingRenderer", (Renderer)art.meshRenderer), ("sortingMode", sortByRenderer));
            ((DPRaycastHitEvent)typeof(ObjectTappable).GetField("TouchAction", hidden).GetValue(tappable)).AddPersistentListener(target, method);
            return tappable;
        }

        /// <summary>An object that takes part in the save data and stands on an area of the floor.</summary>
        public static T Static<T>(string name, string id, ActionAreaAttach standsOn, float x, float y, float width, float height) where T : SaveableObjectStatic {
            // The object is parented beside the area, under the area's own parent. The position is
            // then set directly, so x and y are world coordinates with z = 0.
            GameObject go = Go(name, standsOn.transform.parent, x, y);
            go.transform.position = new Vector3(x, y, 0);
            SpriteRenderer art = Art(go, width, height, "Range_02", 0);
            T saveable = Add<T>(go, ("staticDataID", id), ("sortedRendererController", Sorted(go, art)));
            // Being in the area's PossessedObjects is what makes the object count as standing on
            // it.
            standsOn.PossessedObjects.Add(saveable);
            return saveable;
        }

        /// <summary>A table whose top takes the items dropped on it.</summary>
        public static ActionAreaAttach Table(Floor floor, string id, float x) {
            // The table stands at y = -2, the floor's centre line, 4 wide and 2 high.
            SaveableObjectStatic table = Static<SaveableObjectStatic>("Table", id, floor.floorArea, x, -2f, 4, 2);
            // The top is a 4 by 0.6 strip at local y = 1.2. It is the table's only owned area, so
            // items are dropped there rather than on the table's body.
            GameObject top = Go("TableTop", table.transform, 0, 1.2f);
            Box(top, 4, 0.6f);
            ActionAreaAttach area = Add<ActionAreaAttach>(top);
            Set(table, ("ownedAreas", new List<ActionArea> { area }));
            return area;
        }

        /// <summary>A door whose leaf slides open; through its doorway, or with an animal put in it, the player goes to the target scene.</summary>
        public static SceneDoorByTweener Door(Floor floor, string id, float x, int targetSceneId) {
            // The door frame is 2.5 by 4 and centred at y = 0.5, so its foot is at y = -1.5.
            SceneDoorByTweener door = Static<SceneDoorByTweener>("Door to " + targetSceneId, id, floor.floorArea, x, 0.5f, 2.5f, 4);
            Transform leaf = Go("Leaf", door.transform).transform;
            SpriteRenderer leafArt = Art(leaf.gameObject, 2.5f, 4, "Range_02", 1);
            // The leaf is drawn as the door stands, just in front of its frame.
            door.GetComponent<SortedRendererController>().Renderers.Add(leafArt);
            // The leaf's base order of 1 keeps it one step in front of the frame, which was drawn
            // at order 0.
            Add<SortedRendererData>(leaf.gameObject).BaseSortingOrder = 1;
            Transform closed = Go("Closed", door.transform).transform;
            // The Open reference is 2.4 to the right of Closed, so the leaf slides right by nearly
            // its own width.
            Transform open = Go("Open", door.transform, 2.4f, 0).transform;
            Type helperType = typeof(SceneDoorByTweener).GetNestedType("DoorTweenerHelper", System.Reflection.BindingFlags.NonPublic);
            // The helper type and its constructor are non-public. Passing true lets Activator use
            // the non-public constructor.
            object helper = Activator.CreateInstance(helperType, true);
            Set(helper, ("door", leaf), ("openReference", open), ("closeReference", closed), ("duration", 0.5f), ("ease", Ease.InOutQuad));
            // The door's field is an array of the helper type, so an array of exactly that type is
            // built; a plain object array would not fit.
            Array doors = Array.CreateInstance(helperType, 1);
            doors.SetValue(helper, 0);

            // Its touches sort as its leaf is drawn.
            object byLeaf = Enum.Parse(typeof(ObjectSortingLink).GetNestedType("ObjectSortingLinkType", System.Reflection.BindingFlags.NonPublic), "SortingRenderer");
            // Each receiver is a 2.4 by 4 hit box whose touch sorting follows the leaf's renderer.
            DPRaycastReceiver Receiver(string name, float dx) {
                GameObject go = Go(name, door.transform, dx, 0);
                Box(go, 2.4f, 4);
                Add<ObjectSortingLink>(go, ("sortingLinkType", byLeaf), ("linkedSortingRenderer", (Renderer)leafArt));
                return go.AddComponent<DPRaycastReceiver>();
            }
            // The doorway is a 2 by 1 box whose bottom edge is the door's foot at world y -1.5.
            // Animals dropped there use the portal.
            GameObject portalGo = Go("Doorway", door.transform, 0, -1.5f);
            Box(portalGo, 2, 1);
            ActionAreaDoorPortal portal = Add<ActionAreaDoorPortal>(portalGo);

            // The open-leaf receiver sits at 2.4, where the Open reference puts the leaf. The
            // closed-leaf and entrance receivers sit at the frame.
            Set(door, ("targetSceneID", targetSceneId), ("doors", doors), ("uidHelper", floor.uids),
                ("receiverDoorClosed", Receiver("ClosedLeaf", 0)), ("receiverDoorOpen", Receiver("OpenLeaf", 2.4f)), ("receiverEntrance", Receiver("Entrance", 0)),
                ("soundOpening", "General_Door_Open"), ("soundClosing", "General_Door_Close"),
                ("ownedAreas", new List<ActionArea> { portal }));
            return door;
        }

        private static void ShoppingMallFloor(Floor floor) {
            Table(floor, "S-ShoppingMallTable", 4);
            // The door at x = -8 leads to the clothes store. Its id is the one the mall's uid
            // container lists.
            Door(floor, MallToStoreDoor, -8, ClothesStoreId);

            GameObject revolving = Go("RevolvingDoor", floor.root, 12, 0.5f);
            Box(revolving, 3, 4);
            revolving.AddComponent<DPRaycastReceiver>();
            SVGRenderer doorArt = VectorArt(revolving, Svg("revolving_0", 3, 4), "Range_02", 0);
            // Three frames play once with rewind and do not start on their own; the revolving door
            // component drives them.
            StreetSVGAnimator spin = Add<StreetSVGAnimator>(revolving,
                ("frames", new[] { doorArt.vectorGraphics, Svg("revolving_1", 3, 4), Svg("revolving_2", 3, 4) }),
                ("playOnAwake", false), ("wrapMode", DRATEREX.Town.Core.WrapMode.ONCE), ("rewind", true));
            MallFloor1RevolvingDoor revolvingDoor = Add<MallFloor1RevolvingDoor>(revolving, ("doorAnimator", spin));
            Tappable(revolving, doorArt, revolvingDoor, nameof(MallFloor1RevolvingDoor.OnTouch));
        }

        private static void ClothesStoreFloor(Floor floor) {
            Table(floor, "S-ClothesStoreTable", 2);
            // The clothes store's door, also at x = -8, leads back to the mall. Its id matches the
            // store's uid container.
            Door(floor, StoreToMallDoor, -8, ShoppingMallId);
        }

        /// <summary>The street shared by the town's games: its portals lead to each game.</summary>
        private static void BuildSharedStreet() {
            // The street only gets a camera at the origin and an empty named object.
            SceneCamera();
            Go("SharedStreet");
        }
    }
}
