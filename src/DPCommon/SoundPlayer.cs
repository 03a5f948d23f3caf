using System.Collections.Generic;
using System.Linq;
using DRATEREX.Base.GameSettings;
using UnityEngine;

namespace DPCommon
{
    /// <summary>
    /// Plays sounds by name from its sound lists, on the pooled audio sources of those lists. Each
    /// play gets an id, which the other methods take; -1 is the id of nothing. While the player's
    /// setting (sound effects unless set otherwise) is off, sounds still run but muted.
    /// </summary>
    public class SoundPlayer : MonoBehaviour
    {
        private class PlayingSound
        {
            public int id;
            public SoundInfo info;
            public SoundList list;
            public AudioSource source;
            public Transform parent;
            public bool muted;
            public float volume = 1f;
            public float targetVolume = 1f;
            public float volumeSpeed;
            public bool stopping;
            public float stopFactor = 1f;
            public float stopSpeed;
        }

        /// <summary>
        /// The lists searched in this order; when empty, the SoundLists on this object and its
        /// children.
        /// </summary>
        [SerializeField] private List<SoundList> soundLists = new List<SoundList>();

        /// <summary>
        /// The player's setting that mutes these sounds while it is off.
        /// </summary>
        [SerializeField] private DPGameSettingsModuleType setting = DPGameSettingsModuleType.SFX;

        /// <summary>
        /// Seconds SetVolume takes, when fading, to go from silent to full volume.
        /// </summary>
        [SerializeField] private float volumeFadeTime = 0.5f;

        private readonly List<PlayingSound> sounds = new List<PlayingSound>();
        private int nextId = 1;
        private bool initialized;
        private bool settingOn = true;

        private List<SoundList> SoundLists {
            get {
                if (soundLists == null || soundLists.Count == 0) {
                    soundLists = GetComponentsInChildren<SoundList>(true).ToList();
                }
                return soundLists;
            }
        }

        /// <summary>
        /// Fills the pools of the lists and follows the setting. Sounds already playing go on, so
        /// it may be called again after the lists change.
        /// </summary>
        public virtual void Initialize()
        {
            Setup();
        }

        /// <summary>
        /// Plays the sound of that name at the parent's position, following it while it plays (at
        /// the player's own position without a parent). An empty or unknown name, or a sound
        /// without a clip, plays nothing and gives -1.
        /// </summary>
        public int Play(string soundName, Transform parent = null)
        {
            if (!initialized) {
                Setup();
            }
            if (string.IsNullOrEmpty(soundName)) {
                return -1;
            }

            SoundList list;
            SoundInfo info = Find(soundName, out list);
            if (info == null) {
                Debug.LogWarning("SoundPlayer " + name + " has no sound named " + soundName);
                return -1;
            }
            if (info.clip == null) {
                Debug.LogWarning("Sound " + soundName + " has no clip");
                return -1;
            }

            PlayingSound sound = new PlayingSound { id = nextId++, info = info, list = list, parent = parent };
            sound.source = TakeSource(list);
            sound.source.clip = info.clip;
            sound.source.loop = info.loop;
            sound.source.pitch = info.pitch;
            sound.source.transform.position = parent != null ? parent.position : transform.position;
            Apply(sound);
            sound.source.Play();
            if (!sound.source.isPlaying) {
                // An inactive player or list plays nothing.
                return -1;
            }
            sounds.Add(sound);
            return sound.id;
        }

        /// <summary>
        /// A negative fade time uses the sound's own fade-out time; zero stops at once.
        /// </summary>
        public void Stop(int id, float fadeOutTime = -1f)
        {
            PlayingSound sound = Get(id);
            if (sound != null) {
                StopSound(sound, fadeOutTime);
            }
        }

        /// <summary>
        /// Stops every playing sound of that name.
        /// </summary>
        public void Stop(string soundName, float fadeOutTime = -1f)
        {
            foreach (PlayingSound sound in sounds.Where(s => s.info.name == soundName).ToList()) {
                StopSound(sound, fadeOutTime);
            }
        }

        /// <summary>
        /// Stops at once every playing sound that does not loop.
        /// </summary>
        public void StopAllOneShots()
        {
            foreach (PlayingSound sound in sounds.Where(s => s.source == null || !s.source.loop).ToList()) {
                StopSound(sound, 0f);
            }
        }

        /// <summary>
        /// Volume from 0 to 1, on top of the sound's own; with fade it gets there over time.
        /// </summary>
        public void SetVolume(int id, float volume, bool fade)
        {
            PlayingSound sound = Get(id);
            if (sound == null) {
                return;
            }
            sound.targetVolume = Mathf.Clamp01(volume);
            if (fade && volumeFadeTime > 0f) {
                sound.volumeSpeed = 1f / volumeFadeTime;
            } else {
                sound.volume = sound.targetVolume;
                Apply(sound);
            }
        }

        public void SetPitch(int id, float pitch)
        {
            PlayingSound sound = Get(id);
            if (sound != null) {
                sound.source.pitch = pitch;
            }
        }

        /// <summary>
        /// False once the sound ended or was told to stop.
        /// </summary>
        public bool IsSoundPlaying(int id)
        {
            PlayingSound sound = Get(id);
            return sound != null && !sound.stopping;
        }

        public bool IsSoundPlaying(string soundName)
        {
            return sounds.Any(s => s.info.name == soundName && !Ended(s) && !s.stopping);
        }

        /// <summary>
        /// The sound goes on silently; UnMute makes it heard again where it is.
        /// </summary>
        public void Mute(int id)
        {
            SetMuted(id, true);
        }

        public void UnMute(int id)
        {
            SetMuted(id, false);
        }

        /// <summary>
        /// Adds the sound to the list at that index, unless it is there already.
        /// </summary>
        public void AddSoundToSoundList(SoundInfo sound, int listIndex)
        {
            if (sound == null) {
                return;
            }
            if (listIndex < 0 || listIndex >= SoundLists.Count || SoundLists[listIndex] == null) {
                Debug.LogError("SoundPlayer " + name + " has no sound list at index " + listIndex);
                return;
            }
            SoundList list = SoundLists[listIndex];
            if (list.sounds == null) {
                list.sounds = new List<SoundInfo>();
            }
            if (!list.sounds.Contains(sound)) {
                list.sounds.Add(sound);
            }
        }

        private void LateUpdate()
        {
            if (sounds.Count == 0) {
                return;
            }
            float deltaTime = Time.unscaledDeltaTime;
            foreach (PlayingSound sound in sounds.ToList()) {
                if (Ended(sound)) {
                    Release(sound, false);
                    continue;
                }
                if (sound.parent != null) {
                    sound.source.transform.position = sound.parent.position;
                }
                if (sound.volume != sound.targetVolume) {
                    sound.volume = Mathf.MoveTowards(sound.volume, sound.targetVolume, sound.volumeSpeed * deltaTime);
                }
                if (sound.stopping) {
                    sound.stopFactor = Mathf.MoveTowards(sound.stopFactor, 0f, sound.stopSpeed * deltaTime);
                    if (sound.stopFactor <= 0f) {
                        Release(sound, true);
                        continue;
                    }
                }
                Apply(sound);
            }
        }

        private void OnDestroy()
        {
            DPGameSettingsController.OnSettingsDataChangedWithType -= OnSettingChanged;
            foreach (PlayingSound sound in sounds.ToList()) {
                Release(sound, true);
            }
        }

        /// <summary>
        /// What Initialize does here; Play does it when nothing initialized the player yet.
        /// </summary>
        private void Setup()
        {
            initialized = true;
            foreach (SoundList list in SoundLists) {
                if (list != null) {
                    list.Initialize(list.poolSize);
                }
            }

            // Unsubscribing first keeps a repeated Initialize from adding the handler twice.
            DPGameSettingsController.OnSettingsDataChangedWithType -= OnSettingChanged;
            DPGameSettingsController.OnSettingsDataChangedWithType += OnSettingChanged;
            RefreshSetting();
        }

        private SoundInfo Find(string soundName, out SoundList owner)
        {
            foreach (SoundList list in SoundLists) {
                SoundInfo info = list != null ? list.Find(soundName) : null;
                if (info != null) {
                    owner = list;
                    return info;
                }
            }
            owner = null;
            return null;
        }

        /// <summary>
        /// A free source of the list; when all are busy, the one-shot that started first is cut,
        /// and when they all loop the pool grows.
        /// </summary>
        private AudioSource TakeSource(SoundList list)
        {
            foreach (AudioSource source in list.Sources) {
                if (!source.isPlaying) {
                    // A sound that has just ended may not be dropped yet.
                    PlayingSound ended = sounds.FirstOrDefault(s => s.source == source);
                    if (ended != null) {
                        Release(ended, false);
                    }
                    return source;
                }
            }
            PlayingSound oldest = sounds.Where(s => s.list == list && !s.source.loop).OrderBy(s => s.id).FirstOrDefault();
            if (oldest != null) {
                AudioSource source = oldest.source;
                Release(oldest, true);
                return source;
            }
            return list.Grow();
        }

        /// <summary>
        /// The sound, while its source still plays it; sounds that ended are dropped here.
        /// </summary>
        private PlayingSound Get(int id)
        {
            PlayingSound sound = sounds.FirstOrDefault(s => s.id == id);
            if (sound != null && Ended(sound)) {
                Release(sound, false);
                return null;
            }
            return sound;
        }

        private static bool Ended(PlayingSound sound)
        {
            return sound.source == null || !sound.source.isPlaying;
        }

        private void StopSound(PlayingSound sound, float fadeOutTime)
        {
            float fade = fadeOutTime < 0f ? sound.info.fadeOutTime : fadeOutTime;
            if (fade <= 0f) {
                Release(sound, true);
                return;
            }
            if (!sound.stopping) {
                sound.stopping = true;
                sound.stopSpeed = 1f / fade;
            }
        }

        private void Release(PlayingSound sound, bool stopSource)
        {
            sounds.Remove(sound);
            if (stopSource && sound.source != null) {
                sound.source.Stop();
            }
        }

        private void SetMuted(int id, bool muted)
        {
            PlayingSound sound = Get(id);
            if (sound != null) {
                sound.muted = muted;
                Apply(sound);
            }
        }

        private void Apply(PlayingSound sound)
        {
            sound.source.volume = sound.info.volume * sound.volume * sound.stopFactor;
            sound.source.mute = sound.muted || !settingOn;
        }

        private void RefreshSetting()
        {
            settingOn = DPGameSettingsController.GetModuleStatus(setting);
        }

        private void OnSettingChanged(DPGameSettingsModuleType type)
        {
            if (type != setting) {
                return;
            }
            RefreshSetting();
            foreach (PlayingSound sound in sounds.ToList()) {
                if (sound.source != null) {
                    Apply(sound);
                }
            }
        }
    }
}
