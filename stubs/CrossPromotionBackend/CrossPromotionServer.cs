// Stand-in for the cross-promotion backend, the server that tells the game's cross promotion what
// to show: its modules, the settings rows, the news, promo and about-us pages. It answers from
// payload.json, which ships beside this file (copied next to the Stubs assembly); nothing goes
// over the network.
using System;
using System.IO;

namespace CrossPromotionBackend {
    public static class CrossPromotionServer {
        public static string DefaultPayloadPath => Path.Combine(AppContext.BaseDirectory, "CrossPromotionBackend", "payload.json");

        /// <summary>The file the server answers from; the host may point it at another.</summary>
        public static string PayloadPath { get; set; } = DefaultPayloadPath;

        /// <summary>
        /// Asks for the payload: onAnswered gets its JSON text, or null when the server has none to
        /// give (no file), as when it can't be reached.
        /// </summary>
        public static void Request(Action<string> onAnswered) {
            string payload = File.Exists(PayloadPath) ? File.ReadAllText(PayloadPath) : null;
            onAnswered(payload);
        }
    }
}
