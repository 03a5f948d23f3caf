// The host: does the engine's part for the game (screen, player data folder, scenes, resources,
// frames) and takes typed input as the stand-in for touches and keys, printing the game's log.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using DPCommon;
using DPParentsLock;
using DRATEREX.Town.Core;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example {
    public static class Program {
        /// <summary>
        /// Each simulated frame advances 1/30 s, so one second of game time is 30 frames.
        /// </summary>
        private const float FrameTime = 1f / 30f;
        private const string Help = "tap X Y [TIMES] | drag X1 Y1 X2 Y2 | wait S | key escape | pause | close | answer N | page uniwebview://close | look | quit (world units)";

        public static void Main(string[] args) {
            // The path comes from "--data PATH" as the first two arguments; otherwise a town-mall
            // folder in the user's local application data is used.
            string dataPath = args.Length > 1 && args[0] == "--data" ? args[1]
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "town-mall");
            Start(dataPath);
            Console.WriteLine("The Mall. Player data in " + dataPath + ". Type help for the commands.");
            // Four seconds of frames (120 at this rate) run before any input, giving the first
            // scene time to load.
            EngineHost.Run(4f, FrameTime);

            string line;
            // The loop stops when the game quits, or when input ends and ReadLine returns null.
            while (!EngineHost.HasQuit && (line = Console.ReadLine()) != null) {
                try {
                    if (!Command(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries))) break;
                } catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
                    Console.WriteLine(Help);
                }
            }
            EngineHost.Quit();
        }

        /// <summary>Sets up the device and the build, and loads the first scene.</summary>
        public static void Start(string dataPath, int width = 1024, int height = 768) {
            // Setup must run before LoadScene, since LoadScene(0) can only find a scene that has
            // been registered.
            Setup(dataPath, width, height);
            SceneManager.LoadScene(0);
        }

        /// <summary>The device and the build: screen, player data folder, sorting layers, Resources and scenes.</summary>
        public static void Setup(string dataPath, int width = 1024, int height = 768) {
            // The host is reset first, and every later call registers into that fresh state.
            EngineHost.Reset(dataPath, width, height);
            EngineHost.SetSortingLayers(Kit.SortingLayers);
            EngineHost.RegisterResourceFolder(Path.Combine(AppContext.BaseDirectory, "Resources"));
            Assets.Register();
            HostScenes.Register();
        }

        private static bool Command(string[] words) {
            // A blank line does nothing and runs no frames.
            if (words.Length == 0) return true;
            // Numbers are parsed with the invariant culture, so "1.5" means one and a half
            // whatever the machine's locale.
            float F(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
            switch (words[0]) {
                case "tap":
                    // A tap is a drag with one step, so it takes three frames: finger down, one
                    // move on the same spot, finger up. "tap 2 0 3" repeats this three times.
                    for (int i = words.Length > 3 ? int.Parse(words[3], CultureInfo.InvariantCulture) : 1; i > 0; i--) {
                        Drag(new Vector2(F(1), F(2)), new Vector2(F(1), F(2)), 1);
                    }
                    break;
                case "drag":
                    // A drag moves in 12 steps: 14 frames from finger down to finger up.
                    Drag(new Vector2(F(1), F(2)), new Vector2(F(3), F(4)), 12);
                    break;
                case "wait":
                    EngineHost.Run(F(1), FrameTime);
                    break;
                // Only "key escape" matches here; any other key falls through to the help text.
                case "key" when words.Length > 1 && words[1] == "escape":
                    EngineHost.Frame(FrameTime, null, KeyCode.Escape);
                    break;
                case "pause":
                    // Pausing and resuming at once lets the game go through its pause and resume
                    // handling in one command.
                    EngineHost.Pause(true);
                    EngineHost.Pause(false);
                    break;
                case "close":
                    DPPopup.Close();
                    DPParentsLockManager.Close();
                    break;
                case "answer":
                    DPParentsLockManager.Answer(int.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "page":
                    foreach (UniWebView page in UnityEngine.Object.FindObjectsOfType<UniWebView>().Where(v => v.IsShowing)) page.ReceiveMessage(words[1]);
                    break;
                case "look":
                    Look();
                    // Look only reads the state, so it returns before the settling frames below.
                    return true;
                case "quit":
                    return false;
                default:
                    Console.WriteLine(Help);
                    return true;
            }
            // After each command that acts, a second of frames runs (30) so its effects settle
            // before the next command.
            EngineHost.Run(1f, FrameTime);
            return true;
        }

        /// <summary>A finger put down at one world point, moved to another over some frames, and lifted.</summary>
        public static void Drag(Vector2 from, Vector2 to, int steps) {
            // Both ends are converted to screen points once, and the finger moves between those
            // screen points.
            Vector2 a = Kit.ToScreen(from), b = Kit.ToScreen(to);
            EngineHost.Frame(FrameTime, new[] { Kit.Finger(a, TouchPhase.Began) });
            for (int i = 1; i <= steps; i++) {
                // The step i / steps moves from 0 toward 1. With 12 steps, step 6 puts the finger
                // halfway, and the last step reaches the end point exactly.
                EngineHost.Frame(FrameTime, new[] { Kit.Finger(Vector2.Lerp(a, b, (float)i / steps), TouchPhase.Moved) });
            }
            EngineHost.Frame(FrameTime, new[] { Kit.Finger(b, TouchPhase.Ended) });
        }

        /// <summary>What the player sees: the scene, the camera, and what can be touched or dragged.</summary>
        private static void Look() {
            // The loading marker shows when the active scene is still being replaced.
            Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name + (TownLoader.IsLoading() ? " (loading)" : ""));
            if (Camera.main != null) Console.WriteLine("  camera at " + Camera.main.transform.position);
            if (DPPopup.IsShowing) Console.WriteLine("  popup: " + DPPopup.CurrentText.Replace("\n", " / "));
            foreach (UniWebView page in UnityEngine.Object.FindObjectsOfType<UniWebView>().Where(v => v.IsShowing)) Console.WriteLine("  web page: " + page.Url);
            if (DPParentsLockManager.IsActiveAndVisible) Console.WriteLine("  parents' gate: " + DPParentsLockManager.Question);
            // Items are listed left to right by x, each with the name of the object it currently
            // hangs under.
            foreach (ItemDraggable item in UnityEngine.Object.FindObjectsOfType<ItemDraggable>().OrderBy(i => i.transform.position.x)) {
                string holder = item.transform.parent != null ? item.transform.parent.name : "-";
                Console.WriteLine("  item " + item.name + " at " + item.transform.position + " on " + holder);
            }
            foreach (DPRaycastReceiver receiver in UnityEngine.Object.FindObjectsOfType<DPRaycastReceiver>()) {
                Collider2D area = receiver.GetComponent<Collider2D>();
                // Receivers whose collider is switched off are skipped, as are receivers inside a
                // draggable item, since the item list above already shows those.
                if (area != null && area.enabled && receiver.GetComponentInParent<ItemDraggable>() == null) {
                    // A button seen by another camera (a UI layer) is given where a tap reaches it.
                    Vector3 at = Camera.main != null ? Camera.main.ScreenToWorldPoint(Kit.SeenOnScreen(area.bounds.center)) : area.bounds.center;
                    // The parent's name is put in front to tell apart receivers that share a name,
                    // such as the door leaves.
                    string parent = receiver.transform.parent != null ? receiver.transform.parent.name + "/" : "";
                    Console.WriteLine("  touchable " + parent + receiver.name + " at " + (Vector2)at);
                }
            }
        }
    }
}
