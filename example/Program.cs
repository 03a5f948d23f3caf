// The host: does the engine's part for the game (screen, player data folder, frames) and prints
// the game's log.
using System;
using System.IO;
using UnityEngine;

namespace Example {
    public static class Program {
        public static void Main(string[] args) {
            string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "town-mall");
            EngineHost.Reset(dataPath, 1024, 768);
            Console.WriteLine("The Mall: player data in " + dataPath);
            EngineHost.Run(0.5f);
            EngineHost.Quit();
        }
    }
}
