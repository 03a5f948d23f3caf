using UnityEngine;

namespace DPCommon
{
    /// <summary>
    /// A sound asset: its clip and how it plays. A SoundPlayer finds it by its asset name.
    /// </summary>
    [CreateAssetMenu(fileName = "SoundInfo", menuName = "DPCommon/Sound Info")]
    public class SoundInfo : ScriptableObject
    {
        public AudioClip clip;
        [Range(0f, 1f)] public float volume = 1f;
        public float pitch = 1f;
        public bool loop;

        /// <summary>
        /// Seconds the sound fades out over when stopped without a fade time of its own.
        /// </summary>
        public float fadeOutTime;
    }
}
