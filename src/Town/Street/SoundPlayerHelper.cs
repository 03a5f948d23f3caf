using System.Linq;
using DPCommon;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    /// <summary>
    /// Lets an object play sounds by name at its own position. It uses the SoundPlayer set on it,
    /// else one on this object or a parent, else the first one of this object's scene.
    /// </summary>
    public class SoundPlayerHelper : MonoBehaviour
    {
        [SerializeField] private SoundPlayer soundPlayer;

        public void PlayByName(string soundName)
        {
            SoundPlayer player = FindSoundPlayer();
            if (player == null) {
                Debug.LogWarning("SoundPlayerHelper " + name + " found no SoundPlayer for " + soundName);
                return;
            }
            player.Play(soundName, transform);
        }

        private SoundPlayer FindSoundPlayer()
        {
            if (soundPlayer == null) {
                soundPlayer = GetComponentInParent<SoundPlayer>();
            }
            if (soundPlayer == null) {
                soundPlayer = FindObjectsOfType<SoundPlayer>().FirstOrDefault(player => player.gameObject.scene == gameObject.scene);
            }
            return soundPlayer;
        }
    }
}
