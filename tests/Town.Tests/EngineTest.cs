using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Town.Tests {
    /// <summary>Each test starts a new engine session with its own player data folder.</summary>
    public abstract class EngineTest : IDisposable {
        protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "town-tests-" + Guid.NewGuid().ToString("N"));

        protected EngineTest() {
            EngineHost.Log = TextWriter.Null;
            EngineHost.Reset(DataPath);
        }

        public void Dispose() {
            if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
        }

        /// <summary>A sprite of the given size in world units (missing art: a blank texture).</summary>
        protected static Sprite BlankSprite(float width, float height) =>
            Sprite.Create(new Texture2D((int)(width * 100), (int)(height * 100)), new Rect(0, 0, width * 100, height * 100), new Vector2(0.5f, 0.5f));
    }
}
