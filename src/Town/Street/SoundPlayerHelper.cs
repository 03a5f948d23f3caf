using DPCommon;
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    /// <summary>
    /// Lets an object play sounds by name at its own position, with the SoundPlayer set on it,
    /// else the scene's.
    /// </summary>
    public class SoundPlayerHelper : MonoBehaviour
    {
        [SerializeField] private SoundPlayer soundPlayer;

        public void PlayByName(string soundName)
        {
            SoundPlayer player = soundPlayer != null ? soundPlayer : LocalSceneManager.Instance.SoundPlayer;
            player.Play(soundName, transform);
        }
    }
}
