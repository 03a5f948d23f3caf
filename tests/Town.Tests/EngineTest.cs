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
            Example.Program.Setup(DataPath);
        }

        private void Record(string condition, string stackTrace, LogType type) => Log.Add(type == LogType.Exception ? condition + "\n" + stackTrace : condition);

        public virtual void Dispose() {
            Application.logMessageReceived -= Record;
            if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
        }

        /// <summary>Goes to a scene of the mall as a door would, and lets it settle.</summary>
        protected static DRATEREX.Town.Core.LocalSceneManager Enter(int locationId) {
            DRATEREX.Town.Core.TownLoader.LoadSceneWithId(locationId);
            EngineHost.Run(0.5f);
            return DRATEREX.Town.Core.LocalSceneManager.Instance;
        }

        /// <summary>An item from the pool, set up and put on an area as the scene builder does.</summary>
        protected static DRATEREX.Town.Core.ItemDraggable Spawn(int itemId, DRATEREX.Town.Core.ActionAreaAttach area, Vector2 at) {
            DRATEREX.Town.Core.ItemDraggable item = DRATEREX.Town.Core.ItemDraggablePoolManager.Instance.GetItem(itemId);
            item.Initialize();
            item.transform.position = at;
            area.ForceTriggerAction(item, at);
            EngineHost.Run(0.1f);
            return item;
        }

        protected static DRATEREX.Town.Core.ActionAreaAttach Floor => DRATEREX.Town.Core.LocalSceneManager.Instance.GetSaveableAreas()[0];

        /// <summary>A finger that moves between two world points, as the host takes it.</summary>
        protected static void Drag(Vector2 from, Vector2 to) => Example.Program.Drag(from, to, 12);

        protected static void Tap(Vector2 at) => Example.Program.Drag(at, at, 1);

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
