using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Town.Tests {
    /// <summary>Each test starts a new engine session with its own player data folder and the game's Resources.</summary>
    public abstract class EngineTest : IDisposable {
        protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "town-tests-" + Guid.NewGuid().ToString("N"));
        protected readonly List<string> Log = new List<string>();

        protected EngineTest() {
            EngineHost.Log = TextWriter.Null;
            StartSession();
            Application.logMessageReceived += Record;
        }

        /// <summary>A new run of the game on the same device: objects and memory are gone, files stay.</summary>
        protected void StartSession() {
            EngineHost.Reset(DataPath);
            EngineHost.RegisterResourceFolder(Path.Combine(AppContext.BaseDirectory, "Resources"));
        }

        private void Record(string condition, string stackTrace, LogType type) => Log.Add(type == LogType.Exception ? condition + "\n" + stackTrace : condition);

        public void Dispose() {
            Application.logMessageReceived -= Record;
            if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
        }

        /// <summary>A sprite of the given size in world units (missing art: a blank texture).</summary>
        protected static Sprite BlankSprite(float width, float height) =>
            Sprite.Create(new Texture2D((int)(width * 100), (int)(height * 100)), new Rect(0, 0, width * 100, height * 100), new Vector2(0.5f, 0.5f));

        /// <summary>Sets a field as the scene or the inspector would.</summary>
        protected static T Set<T>(T target, string field, object value) {
            for (Type type = target.GetType(); type != null; type = type.BaseType) {
                FieldInfo info = type.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (info != null) {
                    info.SetValue(target, value);
                    return target;
                }
            }
            throw new ArgumentException(field + " not found on " + target.GetType());
        }

        protected static void SetStatic(Type type, string field, object value) =>
            type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, value);
    }
}
