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
        protected const int ShoppingMall = (int)DRATEREX.Town.Core.Games.Mall + (int)DRATEREX.Town.Core.MallScenes.ShoppingMall;
        protected const int ClothesStore = (int)DRATEREX.Town.Core.Games.Mall + (int)DRATEREX.Town.Core.MallScenes.ClothesStore;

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

        /// <summary>Runs the game frame by frame from its first scene and lists the scenes it shows.</summary>
        protected static List<string> Launch(float seconds) {
            UnityEngine.SceneManagement.SceneManager.LoadScene(0);
            List<string> shown = new List<string>();
            for (float t = 0; t < seconds; t += 1f / 30f) {
                EngineHost.Frame(1f / 30f);
                string name = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
                if (shown.Count == 0 || shown[shown.Count - 1] != name) shown.Add(name);
            }
            return shown;
        }

        /// <summary>A grown-up answers the parents' gate's sum.</summary>
        protected static void AnswerParentsGate() {
            string[] sum = DPParentsLock.DPParentsLockManager.Question.Split(' ');
            DPParentsLock.DPParentsLockManager.Answer(int.Parse(sum[0]) + int.Parse(sum[2]));
        }

        /// <summary>Another game of the town works on the save meanwhile.</summary>
        protected static void AsAnotherGame(Action work) {
            DRATEREX.Town.Core.LinkerGameGlobalManager.GameName = DRATEREX.Town.Core.Games.Street;
            work();
            DRATEREX.Town.Core.LinkerGameGlobalManager.GameName = DRATEREX.Town.Core.Games.Mall;
        }

        protected static void SetStatic(Type type, string field, object value) =>
            type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, value);
    }
}
