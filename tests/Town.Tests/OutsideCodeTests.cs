using DRATEREX.Base.Caching.Services;
using DRATEREX.Town.Mall;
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
            flashRenderer.enabled = false;
            StartSceneFlash flash = flashObject.AddComponent<StartSceneFlash>();

            flash.Flash();
            EngineHost.Run(0.5f);
            float halfway = flashRenderer.color.a;
            EngineHost.Run(0.6f);

            Assert.InRange(halfway, 0.85f, 0.9f);
            Assert.Equal(0f, flashRenderer.color.a);
            Assert.False(flashRenderer.enabled);
        }

        [Fact]
        public void CacheRegistryKeepsItsSavedMapAcrossRuns() {
            DPBaseCacherRegistry registry = DPBaseCacherRegistry.Instance;
            registry.UpdateEntry("news", "banner.png");
            Assert.True(registry.SaveRegistry());
            registry.UpdateEntry("news", "unsaved.png");

            StartSession();
            Assert.True(registry.LoadRegistry());

            Assert.True(registry.IsEntryRegistered("news", "banner.png"));
            Assert.False(registry.IsEntryRegistered("news", "unsaved.png"));
            Assert.Contains("news", registry.GetRegisteredCacheKeys());
        }
    }
}
