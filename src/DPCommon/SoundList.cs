using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DPCommon
{
    /// <summary>
    /// A group of sounds with its own pool of audio sources, one child object each. A SoundPlayer
    /// plays the sounds of its lists on their pools.
    /// </summary>
    public class SoundList : MonoBehaviour
    {
        public List<SoundInfo> sounds = new List<SoundInfo>();

        /// <summary>
        /// How many sounds of this list can play at once before the oldest one-shot is cut.
        /// </summary>
        public int poolSize = 4;

        private readonly List<AudioSource> pool = new List<AudioSource>();

        /// <summary>
        /// Makes sure the pool has poolSize sources. Sources already made are kept, with what they
        /// play.
        /// </summary>
        public void Initialize(int poolSize)
        {
            this.poolSize = Mathf.Max(1, poolSize);
            pool.RemoveAll(source => source == null);
            while (pool.Count < this.poolSize) {
                AddSource();
            }
        }

        /// <summary>
        /// The first sound of that name, or null; null entries are skipped.
        /// </summary>
        internal SoundInfo Find(string soundName)
        {
            if (sounds == null || string.IsNullOrEmpty(soundName)) {
                return null;
            }
            return sounds.FirstOrDefault(sound => sound != null && sound.name == soundName);
        }

        /// <summary>
        /// The pool's sources, made up to poolSize first.
        /// </summary>
        internal IReadOnlyList<AudioSource> Sources
        {
            get {
                Initialize(poolSize);
                return pool;
            }
        }

        /// <summary>
        /// One more source, past poolSize, for when every source holds a sound that must not be cut.
        /// </summary>
        internal AudioSource Grow()
        {
            return AddSource();
        }

        private AudioSource AddSource()
        {
            GameObject holder = new GameObject(name + " Source " + pool.Count);
            holder.transform.SetParent(transform, false);
            AudioSource source = holder.AddComponent<AudioSource>();
            pool.Add(source);
            return source;
        }
    }
}
