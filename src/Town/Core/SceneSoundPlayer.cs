/*
 * Turns sound off while a scene loads and back on once LocalSceneManager reports the scene
 * initialized, first stopping any one-shots played during the load. It can then start the scene's
 * ambient sound. The stored ambient id keeps it from playing twice.
 */
using DPCommon;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Handle local scene sound
    /// </summary>
    public class SceneSoundPlayer : SoundPlayer
    {
        [SerializeField] private string ambientSoundName;
        [SerializeField] private bool playAmbientOnInitialized;
        private int ambientSoundId = -1;

        public override void Initialize()
        {
            base.Initialize();
            TownGameSettings.ToggleSound(false);

            // Removing before adding means repeated Initialize calls leave only one handler
            // attached.
            LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInitialized;
            LocalSceneManager.Instance.OnSceneInitialized += OnSceneInitialized;
        }

        private void OnSceneInitialized()
        {
            // The handler removes itself, so it runs once for each Initialize.
            LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInitialized;

            //Clear all one-shots played at the start of the scene
            StopAllOneShots();
            TownGameSettings.ToggleSound(true);

            if(playAmbientOnInitialized)
            {
                PlaySceneAmbient();
            }
        }

        public void PlaySceneAmbient()
        {
            // An id of -1 means no ambient sound is playing, so repeated calls don't start a
            // second copy; an empty name disables ambient sound.
            if(ambientSoundId == -1 && !string.IsNullOrEmpty(ambientSoundName))
            {
                ambientSoundId = Play(ambientSoundName);
            }
        }

        public void StopSceneAmbient()
        {
            if(ambientSoundId != -1)
            {
                Stop(ambientSoundName, -1f);
                // Resetting to -1 lets PlaySceneAmbient start the ambient sound again.
                ambientSoundId = -1;
            }
        }
    }
}
