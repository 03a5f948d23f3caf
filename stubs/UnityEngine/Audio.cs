// Engine stand-in (Unity): audio clips and sources. A source plays its clip over the engine's
// frames, on real time (audio ignores Time.timeScale), and stops at the clip's end unless it loops;
// nothing is heard. Clips are assets that the host makes with their name and length.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    /// <summary>A sound asset: its name and its length in seconds.</summary>
    public sealed class AudioClip : Object {
        [SerializeField] private float m_Length;

        public float length => m_Length;

        /// <summary>The host's way to make a clip, as the engine imports one.</summary>
        public AudioClip(string name, float length) {
            this.name = name;
            m_Length = Math.Max(0f, length);
        }
    }

    /// <summary>Plays a clip, and one-shots over it, while enabled; disabling it stops it.</summary>
    public class AudioSource : Behaviour, IEngineTick {
        private sealed class OneShot {
            public AudioClip clip;
            public float volumeScale;
            public float time;
        }

        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private float m_Pitch = 1f;
        [SerializeField] private bool m_Loop;
        [SerializeField] private bool m_Mute;
        [NonSerialized] private bool playing;
        [NonSerialized] private bool paused;
        [NonSerialized] private float position;
        [NonSerialized] private readonly List<OneShot> oneShots = new List<OneShot>();

        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public float pitch { get => m_Pitch; set => m_Pitch = value; }
        public bool loop { get => m_Loop; set => m_Loop = value; }
        public bool mute { get => m_Mute; set => m_Mute = value; }

        /// <summary>The clip or a one-shot is playing (muted or not); false while paused.</summary>
        public bool isPlaying => playing || oneShots.Count > 0;

        /// <summary>Position in the clip, in seconds.</summary>
        public float time {
            get => position;
            set => position = m_Clip != null ? Mathf.Clamp(value, 0f, m_Clip.length) : 0f;
        }

        /// <summary>Plays the clip from its start; nothing happens without a clip or while disabled.</summary>
        public void Play() {
            paused = false;
            position = 0f;
            playing = m_Clip != null && isActiveAndEnabled;
        }

        public void Stop() {
            playing = false;
            paused = false;
            position = 0f;
            oneShots.Clear();
        }

        /// <summary>Keeps the position; UnPause goes on from it.</summary>
        public void Pause() {
            if (!playing) return;
            playing = false;
            paused = true;
        }

        public void UnPause() {
            if (!paused) return;
            paused = false;
            playing = m_Clip != null && isActiveAndEnabled;
        }

        /// <summary>Plays another clip once over the source, at the source's volume times volumeScale.</summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) {
            if (clip == null || !isActiveAndEnabled) return;
            oneShots.Add(new OneShot { clip = clip, volumeScale = volumeScale });
        }

        private void OnDisable() {
            Stop();
        }

        void IEngineTick.Tick(float deltaTime) {
            float step = Time.unscaledDeltaTime * Math.Abs(m_Pitch);
            if (playing) {
                position += step;
                float length = m_Clip != null ? m_Clip.length : 0f;
                if (position >= length) {
                    if (m_Loop && length > 0f) {
                        position %= length;
                    } else {
                        playing = false;
                        position = 0f;
                    }
                }
            }
            foreach (OneShot shot in oneShots.ToArray()) {
                shot.time += step;
                if (shot.time >= shot.clip.length) oneShots.Remove(shot);
            }
        }
    }
}
