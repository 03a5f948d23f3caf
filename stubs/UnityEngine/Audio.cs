// Engine stand-in (Unity): audio clips and sources. A source plays its clip over the engine's
// frames, on real time (audio ignores Time.timeScale), and stops at the clip's end unless it loops;
// nothing is heard. Clips are assets that the host makes with their name and length.
using System;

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

    /// <summary>Plays a clip while enabled; disabling it stops it.</summary>
    public class AudioSource : Behaviour, IEngineTick {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private float m_Pitch = 1f;
        [SerializeField] private bool m_Loop;
        [SerializeField] private bool m_Mute;
        [NonSerialized] private bool playing;
        [NonSerialized] private float position;

        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public float pitch { get => m_Pitch; set => m_Pitch = value; }
        public bool loop { get => m_Loop; set => m_Loop = value; }
        public bool mute { get => m_Mute; set => m_Mute = value; }

        /// <summary>The clip is playing (muted or not).</summary>
        public bool isPlaying => playing;

        /// <summary>Plays the clip from its start; nothing happens without a clip or while disabled.</summary>
        public void Play() {
            position = 0f;
            playing = m_Clip != null && isActiveAndEnabled;
        }

        public void Stop() {
            playing = false;
            position = 0f;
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
        }
    }
}
