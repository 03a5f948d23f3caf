// Engine stand-in (Unity): the listener's master volume; nothing is heard.
namespace UnityEngine {
    public static class AudioListener {
        public static float volume { get; set; } = 1f;
    }
}
