/*
 * Drives the cross-promotion module through the running engine. It covers parsing a payload from a
 * file the test writes, the promo pop-up's hide flag, switching ads off in the settings, and
 * resetting the save. TapButton finds a tap target under a module, turns its collider centre into
 * a screen point and feeds a began touch, then an ended one. OpenSettings builds on it to pass the
 * banner and the parents' gate. Banner reads the state of the one active animator under a module.
 * Dispose restores the static payload path so one test's file cannot reach the next test.
 */
using System;
using System.IO;
using System.Linq;
using CrossPromotionBackend;
using DPCommon;
using DRATEREX.Base.GameSettings;
using DRATEREX.CrossPromotion;
using DRATEREX.CrossPromotion.Data;
using DRATEREX.CrossPromotion.Settings.UI;
using DRATEREX.Town.Core;
using Example;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Town.Tests {
    public class CrossPromotionTests : EngineTest {
        /// <summary>A tap on the button of a module's canvas, where its camera shows it on the screen.</summary>
        private static void TapButton<TModule>(string name, string row = null) where TModule : Component {
            // Picks, among all tap targets, the one with this name under the module, and under a
            // parent of the given row name when a row is given, whose collider is enabled. First
            // throws if there is none, which fails the test at once.
            Collider2D box = UnityEngine.Object.FindObjectsOfType<DPRaycastReceiver>()
                .Where(r => r.name == name && r.GetComponentInParent<TModule>() != null && (row == null || r.transform.parent.name == row))
                .Select(r => r.GetComponent<Collider2D>()).First(c => c.enabled);
            // The touch is fed as a screen position, so the collider's world centre is converted
            // first.
            Vector2 screen = Kit.SeenOnScreen(box.bounds.center);
            EngineHost.Frame(1f / 30f, new[] { Kit.Finger(screen, TouchPhase.Began) });
            EngineHost.Frame(1f / 30f, new[] { Kit.Finger(screen, TouchPhase.Ended) });
            // Half a second lets the response to the tap play out before the caller checks
            // anything.
            EngineHost.Run(0.5f);
        }

        /// <summary>The grown-up taps the about-us banner and answers the parents' gate.</summary>
        private static void OpenSettings() {
            TapButton<CPAboutUsManager>("Banner");
            AnswerParentsGate();
            EngineHost.Run(0.5f);
        }

        /// <summary>
        /// Single throws unless exactly one animator under the module is active and enabled, so the
        /// state it reads is never ambiguous.
        /// </summary>
        private static string Banner<TModule>() where TModule : Component =>
            UnityEngine.Object.FindObjectOfType<TModule>().GetComponentsInChildren<Animator>().Single(a => a.isActiveAndEnabled).CurrentState;

        public override void Dispose() {
            // PayloadPath is static and outlives the test, so it goes back to the default before
            // the base teardown.
            CrossPromotionServer.PayloadPath = CrossPromotionServer.DefaultPayloadPath;
            base.Dispose();
        }

        [Fact]
        public void TheBackendsPayloadIsParsedIntoTheDataAndAPayloadThatDoesNotParseKeepsIt() {
            JObject payload = JObject.Parse(File.ReadAllText(CrossPromotionServer.DefaultPayloadPath));
            // The URL gets a fresh Guid so a match can only come from this file, never from the
            // default payload.
            payload["newsPage"]["newsPageURL"] = "https://news.example.com/" + Guid.NewGuid();
            payload["promoPage"]["popUpMsg"]["hide"] = false;
            payload["settingsModules"] = new JArray("music", "resetgame");
            string file = Path.Combine(DataPath, "payload.json");
            Directory.CreateDirectory(DataPath);
            File.WriteAllText(file, payload.ToString());
            // The server is pointed at the written file before Launch, because the payload is read
            // during start-up.
            CrossPromotionServer.PayloadPath = file;

            Launch(9);

            CPData data = CPDataManager.Data;
            Assert.Equal((string)payload["newsPage"]["newsPageURL"], data.newsPage.newsPageURL);
            Assert.False(data.promoPage.popUpMsg.hide);
            Assert.Equal(new[] { "music", "resetgame" }, data.settingsModules);
            // A value the test left unchanged must come through as well, which shows the rest of
            // the file was read.
            Assert.Equal((string)payload["aboutUs"]["learnMoreAboutBlock"]["urlLearnMoreAbout"], data.aboutUs.learnMoreAboutBlock.urlLearnMoreAbout);

            // Text that does not parse must keep the earlier object, which Assert.Same checks by
            // reference, and must write a log line.
            CPDataManager.Instance.Initialize("{ not json");
            Assert.Same(data, CPDataManager.Data);
            Assert.Contains(Log, line => line.Contains("doesn't parse"));
        }

        [Fact]
        public void ThePromoPopUpIsHiddenWhenTheBackendSaysHide() {
            Launch(9);

            Assert.True(CPDataManager.Data.promoPage.popUpMsg.hide);
            // The default payload has hide set, as the line above confirms, so the pop-up object
            // stays inactive.
            Assert.False(UnityEngine.Object.FindObjectOfType<CPPromoDataManager>().transform.Find("Banner/PopUp").gameObject.activeSelf);
        }

        [Fact]
        public void CrossPromotionSwitchedOffInTheSettingsHidesTheBannersAndStaysOffInTheNextRun() {
            Launch(9);
            Assert.Equal("CPMain", CPManager.GetCPMainScene().name);
            CPNewsManager news = UnityEngine.Object.FindObjectOfType<CPNewsManager>();
            // The animation module's animator must be one of the news manager's own animators,
            // inactive ones included.
            Assert.Contains(news.GetComponent<CPAnimationModule>().GetAnimator(), news.GetComponentsInChildren<Animator>(true));
            Assert.Equal("AnimateIn", Banner<CPNewsManager>());
            Assert.Equal("AnimateIn", Banner<CPPromoManager>());

            OpenSettings();
            // Only the switch in the Row_ADS row is tapped, yet both banners must go to Hide.
            TapButton<CPSettingsUIManager>("Switch", "Row_ADS");

            Assert.False(DPGameSettingsController.GetModuleStatus(DPGameSettingsModuleType.ADS));
            Assert.Equal("Hide", Banner<CPNewsManager>());
            Assert.Equal("Hide", Banner<CPPromoManager>());

            // A new session and a new launch show that the switched-off setting is kept between
            // runs.
            StartSession();
            Launch(9);

            Assert.False(DPGameSettingsController.GetModuleStatus(DPGameSettingsModuleType.ADS));
            Assert.NotEqual("AnimateIn", Banner<CPNewsManager>());
            Assert.NotEqual("AnimateIn", Banner<CPPromoManager>());
        }

        [Fact]
        public void ResetGameInTheSettingsClearsTheSaveOnlyOnceConfirmed() {
            Launch(9);
            Enter(ShoppingMall);
            ItemDraggable box = Spawn(Assets.ToyBoxItemId, Floor, new Vector2(-3, -3));
            string id = box.UniqueDataID;
            TownLoader.LoadSceneWithId((int)Games.Mall);
            EngineHost.Run(3, 1f / 30f);
            Assert.True(SaveDataManager.LoadData(true).ItemData.ContainsKey(id));

            OpenSettings();
            TapButton<CPSettingsUIManager>("Switch", "Row_RESETGAME");
            // The first switch tap is answered with No, and the save must still hold the box.
            TapButton<CPSettingsUIManager>("NoButton");
            Assert.True(SaveDataManager.LoadData(true).ItemData.ContainsKey(id));

            TapButton<CPSettingsUIManager>("Switch", "Row_RESETGAME");
            TapButton<CPSettingsUIManager>("YesButton");
            Assert.False(SaveDataManager.LoadData(true).ItemData.ContainsKey(id));

            // Back in the mall the saved box is gone, yet a toy box still appears, so it must be a
            // new one with another id.
            Enter(ShoppingMall);
            Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<ItemDraggable>(), i => i.UniqueDataID == id);
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<ItemDraggable>(), i => i.ItemId == Assets.ToyBoxItemId);
        }
    }
}
