/*
 * Covers code outside the item and input core: the start-screen flash that fades out, the cache
 * registry's saved map, and the second-floor photo corner that renders a camera capture into a
 * printed picture on a table and saves it. Each test builds its objects in code, moves time with
 * EngineHost.Run and then reads renderer, registry or save state.
 */
using System.Collections.Generic;
using DPCommon;
using DRATEREX.Base.Caching.Services;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using Example;
using SVGImporter;
using UnityEngine;
using Xunit;

namespace Town.Tests {
    public class OutsideCodeTests : EngineTest {
        [Fact]
        public void StartFlashFadesOutWithItsEaseAndSwitchesOff() {
            GameObject flashObject = new GameObject("flash");
            SVGRenderer flashRenderer = new GameObject("flash art").AddComponent<SVGRenderer>();
            flashRenderer.transform.SetParent(flashObject.transform);
            // The renderer starts off, and after the fade it must be off again with alpha at zero.
            flashRenderer.enabled = false;
            StartSceneFlash flash = flashObject.AddComponent<StartSceneFlash>();

            flash.Flash();
            EngineHost.Run(0.5f);
            float halfway = flashRenderer.color.a;
            EngineHost.Run(0.6f);

            // The range at 0.5 seconds pins the shape of the ease, so a change to the ease or its
            // duration shows up here.
            Assert.InRange(halfway, 0.85f, 0.9f);
            Assert.Equal(0f, flashRenderer.color.a);
            Assert.False(flashRenderer.enabled);
        }

        [Fact]
        public void CacheRegistryKeepsItsSavedMapAcrossRuns() {
            DPBaseCacherRegistry registry = DPBaseCacherRegistry.Instance;
            registry.UpdateEntry("news", "banner.png");
            // Only the map as it stood at SaveRegistry is written; the later update lives in
            // memory only, and LoadRegistry after StartSession replaces it with the saved map.
            Assert.True(registry.SaveRegistry());
            registry.UpdateEntry("news", "unsaved.png");

            StartSession();
            Assert.True(registry.LoadRegistry());

            Assert.True(registry.IsEntryRegistered("news", "banner.png"));
            Assert.False(registry.IsEntryRegistered("news", "unsaved.png"));
            Assert.Contains("news", registry.GetRegisteredCacheKeys());
        }

        [Fact]
        public void APictureTakenOnTheSecondFloorIsPrintedOntoTheTableAndSaved() {
            LocalSceneManager scene = Enter(ShoppingMall);
            // The photo corner as the second floor holds it: a table, a printer with a blank picture in it, and the camera that renders into its capture.
            ActionAreaAttach table = HostScenes.Table(new HostScenes.Floor { floorArea = Floor }, "S-PhotoTable", -4);
            SaveableObjectStatic printerStand = HostScenes.Static<SaveableObjectStatic>("Printer", "S-Printer", Floor, 0, -2, 1, 1);
            // The printer slot delivers finished pictures to the table area and moves them out at
            // the table's position.
            MallFloor2PrinterArea printer = Kit.Add<MallFloor2PrinterArea>(Kit.Box(Kit.Go("Slot", printerStand.transform), 1, 1).gameObject,
                ("tableArea", table), ("moveOutPoint", table.transform));
            Kit.Set(printerStand, ("ownedAreas", new List<ActionArea> { printer })).Initialize();
            GameObject print = Kit.Go("CameraPicture");
            SpriteRenderer image = Kit.Add<SpriteRenderer>(Kit.Go("Picture", print.transform));
            Kit.Add<DPDrag2D>(print);
            CameraPicture picture = Kit.Add<CameraPicture>(print, ("itemId", ShoppingMall + (int)MallShoppingMallItems.CameraPicture), ("sortedRendererController", Kit.Sorted(print, image)),
                ("pictureSprite", image), ("printEffectSprite", Kit.Add<SpriteRenderer>(Kit.Go("PrintEffect", print.transform))));
            picture.Initialize();
            // The blank picture is placed in the printer before the photo is taken.
            printer.ForceTriggerAction(picture, printer.transform.position);
            GameObject lens = Kit.Go("PictureCamera");
            // The camera object stays inactive until every MallFloor2Camera field is set, because
            // Unity starts components only on active objects.
            lens.SetActive(false);
            Camera camera = lens.AddComponent<Camera>();
            // The capture is 64 by 48, and the printed sprite's width of 64 shows that the picture
            // took the capture's size.
            camera.targetTexture = new RenderTexture(64, 48, 24);
            camera.enabled = false;
            EffectController flash = Kit.Add<EffectController>(Kit.Go("Flash", lens.transform));
            MallFloor2Camera photo = Kit.Add<MallFloor2Camera>(lens, ("screenCapture", camera.targetTexture), ("printer", printer), ("effect", flash), ("pictureCamera", camera));
            lens.SetActive(true);

            photo.TakePicture();
            // Three seconds of run time covers the flash and the printing before the scene is
            // saved.
            EngineHost.Run(3f);
            scene.SaveSceneData();

            Assert.Contains(picture, table.PossessedObjects);
            Assert.Equal(64, image.sprite?.texture.width);
            // The saved record of the picture must carry the printed image data.
            Assert.NotNull(((CameraPictureSaveData)SaveDataManager.LoadData(true).ItemData[picture.UniqueDataID]).picture);
        }
    }
}
