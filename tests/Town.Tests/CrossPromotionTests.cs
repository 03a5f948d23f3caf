using System;
using System.IO;
using System.Linq;
using CrossPromotionBackend;
using DPCommon;
using DPParentsLock;
using DRATEREX.Base.GameSettings;
using DRATEREX.CrossPromotion;
using DRATEREX.CrossPromotion.Data;
using DRATEREX.CrossPromotion.Settings.UI;
using DRATEREX.Town.Core;
using Example;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Town.Tests {
    public class CrossPromotionTests : EngineTest {
        /// <summary>From the first scene to the start scene's end, intro played.</summary>
        private static void LaunchToStartScene() {
            SceneManager.LoadScene(0);
            EngineHost.Run(9, 1f / 30f);
        }

        /// <summary>A tap on the button of a module's canvas, where its camera shows it on the screen.</summary>
        private static void TapButton<TModule>(string name, string row = null) where TModule : Component {
            Collider2D box = UnityEngine.Object.FindObjectsOfType<DPRaycastReceiver>()
                .Where(r => r.name == name && r.GetComponentInParent<TModule>() != null && (row == null || r.transform.parent.name == row))
                .Select(r => r.GetComponent<Collider2D>()).First(c => c.enabled);
            Camera camera = Camera.allCameras.Last(c => {
                Vector3 v = c.WorldToViewportPoint(box.bounds.center);
                return v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1;
            });
            Vector2 screen = camera.WorldToScreenPoint(box.bounds.center);
            EngineHost.Frame(1f / 30f, new[] { Kit.Finger(screen, TouchPhase.Began) });
            EngineHost.Frame(1f / 30f, new[] { Kit.Finger(screen, TouchPhase.Ended) });
            EngineHost.Run(0.5f);
        }

        /// <summary>The grown-up taps the about-us banner and answers the parents' gate.</summary>
        private static void OpenSettings() {
            TapButton<CPAboutUsManager>("Banner");
            int[] sum = DPParentsLockManager.Question.Split(' ').Where(w => char.IsDigit(w[0])).Select(int.Parse).ToArray();
            DPParentsLockManager.Answer(sum[0] + sum[1]);
            EngineHost.Run(0.5f);
        }

        private static string Banner<TModule>() where TModule : Component =>
            UnityEngine.Object.FindObjectOfType<TModule>().GetComponentsInChildren<Animator>().Single(a => a.isActiveAndEnabled).CurrentState;

        public override void Dispose() {
            CrossPromotionServer.PayloadPath = CrossPromotionServer.DefaultPayloadPath;
            base.Dispose();
        }

        [Fact]
        public void TheBackendsPayloadIsParsedIntoTheDataAndAPayloadThatDoesNotParseKeepsIt() {
            JObject payload = JObject.Parse(File.ReadAllText(CrossPromotionServer.DefaultPayloadPath));
            payload["newsPage"]["newsPageURL"] = "https://news.example.com/" + Guid.NewGuid();
            payload["promoPage"]["popUpMsg"]["hide"] = false;
            payload["settingsModules"] = new JArray("music", "resetgame");
            string file = Path.Combine(DataPath, "payload.json");
            Directory.CreateDirectory(DataPath);
            File.WriteAllText(file, payload.ToString());
            CrossPromotionServer.PayloadPath = file;

            LaunchToStartScene();

            CPData data = CPDataManager.Data;
            Assert.Equal((string)payload["newsPage"]["newsPageURL"], data.newsPage.newsPageURL);
            Assert.False(data.promoPage.popUpMsg.hide);
            Assert.Equal(new[] { "music", "resetgame" }, data.settingsModules);
            Assert.Equal((string)payload["aboutUs"]["learnMoreAboutBlock"]["urlLearnMoreAbout"], data.aboutUs.learnMoreAboutBlock.urlLearnMoreAbout);

            CPDataManager.Instance.Initialize("{ not json");
            Assert.Same(data, CPDataManager.Data);
            Assert.Contains(Log, line => line.Contains("doesn't parse"));
        }

        [Fact]
        public void CrossPromotionSwitchedOffInTheSettingsHidesTheBannersAndStaysOffInTheNextRun() {
            LaunchToStartScene();
            Assert.Equal("AnimateIn", Banner<CPNewsManager>());
            Assert.Equal("AnimateIn", Banner<CPPromoManager>());

            OpenSettings();
            TapButton<CPSettingsUIManager>("Switch", "Row_ADS");

            Assert.False(DPGameSettingsController.GetModuleStatus(DPGameSettingsModuleType.ADS));
            Assert.Equal("Hide", Banner<CPNewsManager>());
            Assert.Equal("Hide", Banner<CPPromoManager>());

            StartSession();
            LaunchToStartScene();

            Assert.False(DPGameSettingsController.GetModuleStatus(DPGameSettingsModuleType.ADS));
            Assert.NotEqual("AnimateIn", Banner<CPNewsManager>());
            Assert.NotEqual("AnimateIn", Banner<CPPromoManager>());
        }

        [Fact]
        public void ResetGameInTheSettingsClearsTheSaveOnlyOnceConfirmed() {
            LaunchToStartScene();
            Enter(20100);
            ItemDraggable box = Spawn(Assets.ToyBoxItemId, Floor, new Vector2(-3, -3));
            string id = box.UniqueDataID;
            TownLoader.LoadSceneWithId((int)Games.Mall);
            EngineHost.Run(3, 1f / 30f);
            Assert.True(SaveDataManager.LoadData(true).ItemData.ContainsKey(id));

            OpenSettings();
            TapButton<CPSettingsUIManager>("Switch", "Row_RESETGAME");
            TapButton<CPSettingsUIManager>("NoButton");
            Assert.True(SaveDataManager.LoadData(true).ItemData.ContainsKey(id));

            TapButton<CPSettingsUIManager>("Switch", "Row_RESETGAME");
            TapButton<CPSettingsUIManager>("YesButton");
            Assert.False(SaveDataManager.LoadData(true).ItemData.ContainsKey(id));

            Enter(20100);
            Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<ItemDraggable>(), i => i.UniqueDataID == id);
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<ItemDraggable>(), i => i.ItemId == Assets.ToyBoxItemId);
        }
    }
}
