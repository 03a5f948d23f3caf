using System;
using System.Collections.Generic;
using System.Linq;
using DRATEREX.Base.GameSettings;
using DRATEREX.Town.Mall;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// The mall's music: one looping track at a time, picked by the loaded scene's name or asked for
    /// by type, crossfading from the last one. One copy of the MallMusicPlayer resource plays it and
    /// lives across scene loads. While the music setting is off the music runs muted.
    /// </summary>
    public class MallMusicPlayer : MonoBehaviour, IMusicPlayer
    {
        private const string prefabPath = "MallMusicPlayer";

        [Serializable]
        public class MusicTrack
        {
            public MusicType type;
            public AudioClip clip;
            [Range(0f, 1f)] public float volume = 1f;
        }

        /// <summary>
        /// The music of one scene; None keeps the scene silent.
        /// </summary>
        [Serializable]
        public class SceneMusic
        {
            public string sceneName;
            public MusicType music;
        }

        private static MallMusicPlayer instance;

        [SerializeField] private List<MusicTrack> tracks = new List<MusicTrack>();

        /// <summary>
        /// Scenes not listed play the General music.
        /// </summary>
        [SerializeField] private List<SceneMusic> sceneMusic = new List<SceneMusic>();

        [SerializeField] private float fadeTime = 1f;

        private AudioSource current;
        private AudioSource previous;
        private MusicTrack currentTrack;
        private MusicTrack previousTrack;
        private float currentLevel;
        private float previousLevel;
        private MusicType playing = MusicType.None;
        private bool musicOn = true;

        /// <summary>
        /// The live copy, made from the resource on first use.
        /// </summary>
        private static MallMusicPlayer Instance {
            get {
                if (instance == null) {
                    MallMusicPlayer prefab = ResourceManager.GetObject<MallMusicPlayer>(prefabPath);
                    if (prefab == null) {
                        Debug.LogError("No MusicPlayer found inside Resources/" + prefabPath + " !");
                        return null;
                    }
                    prefab.Instantiate();
                }
                return instance;
            }
        }

        /// <summary>
        /// Called on the resource: makes the live copy if there is none, then plays the loaded
        /// scene's music. The music already playing goes on uncut.
        /// </summary>
        public void Instantiate()
        {
            if (instance == null) {
                instance = UnityEngine.Object.Instantiate(this);
                instance.name = name;
                DontDestroyOnLoad(instance.gameObject);
                instance.Initialize();
            }
            instance.Play(instance.SceneMusicType(SceneManager.GetActiveScene().name));
        }

        public static void PlayMusic(MusicType type)
        {
            MallMusicPlayer player = Instance;
            if (player != null) {
                player.Play(type);
            }
        }

        /// <summary>
        /// Goes back to the music of the loaded scene.
        /// </summary>
        public static void PlayLoadedSceneMusic()
        {
            MallMusicPlayer player = Instance;
            if (player != null) {
                player.Play(player.SceneMusicType(SceneManager.GetActiveScene().name));
            }
        }

        private void Initialize()
        {
            current = gameObject.AddComponent<AudioSource>();
            previous = gameObject.AddComponent<AudioSource>();
            // Unsubscribing first keeps a repeated Initialize from adding the handler twice.
            DPGameSettingsController.OnSettingsDataChangedWithType -= OnSettingChanged;
            DPGameSettingsController.OnSettingsDataChangedWithType += OnSettingChanged;
            musicOn = DPGameSettingsController.GetModuleStatus(DPGameSettingsModuleType.MUSIC);
        }

        private MusicType SceneMusicType(string sceneName)
        {
            SceneMusic entry = sceneMusic.FirstOrDefault(s => s != null && s.sceneName == sceneName);
            return entry != null ? entry.music : MusicType.General;
        }

        /// <summary>
        /// The playing track fades out while the new one fades in from silence. A type without a
        /// track fades the music out.
        /// </summary>
        private void Play(MusicType type)
        {
            if (type == playing && (current.isPlaying || currentTrack == null)) {
                return;
            }

            MusicTrack track = type == MusicType.None ? null : tracks.FirstOrDefault(t => t != null && t.type == type);
            if (type != MusicType.None && (track == null || track.clip == null)) {
                Debug.LogWarning("MallMusicPlayer has no music for " + type);
            }

            // The current source becomes the one fading out, and the other one takes the new track.
            AudioSource fading = current;
            current = previous;
            previous = fading;
            previousTrack = currentTrack;
            previousLevel = currentLevel;
            current.Stop();
            currentTrack = null;
            currentLevel = 0f;
            playing = type;

            if (track != null && track.clip != null) {
                currentTrack = track;
                current.clip = track.clip;
                current.loop = true;
                current.Play();
            }
            Fade(fadeTime > 0f ? 0f : 1f);
        }

        private void Update()
        {
            if (current == null) {
                return;
            }
            float step = fadeTime > 0f ? Time.unscaledDeltaTime / fadeTime : 1f;
            Fade(step);
        }

        /// <summary>
        /// Moves the new track's level up and the old one's down by step, and applies the setting.
        /// </summary>
        private void Fade(float step)
        {
            currentLevel = Mathf.MoveTowards(currentLevel, 1f, step);
            previousLevel = Mathf.MoveTowards(previousLevel, 0f, step);
            if (previousLevel <= 0f && previous.isPlaying) {
                previous.Stop();
            }

            current.mute = !musicOn;
            previous.mute = !musicOn;
            current.volume = currentTrack != null ? currentTrack.volume * currentLevel : 0f;
            previous.volume = previousTrack != null ? previousTrack.volume * previousLevel : 0f;
        }

        private void OnSettingChanged(DPGameSettingsModuleType type)
        {
            if (type == DPGameSettingsModuleType.MUSIC && current != null) {
                musicOn = DPGameSettingsController.GetModuleStatus(DPGameSettingsModuleType.MUSIC);
                Fade(0f);
            }
        }

        private void OnDestroy()
        {
            DPGameSettingsController.OnSettingsDataChangedWithType -= OnSettingChanged;
            if (instance == this) {
                instance = null;
            }
        }
    }
}
