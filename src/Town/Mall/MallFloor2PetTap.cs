/*
 * Drives a tappable pet that idles asleep. A tap while it sleeps swaps the face to the happy
 * graphic, stops the idle effect and plays a sound, and MonoBehaviour.Invoke puts it back to sleep
 * two seconds later. currentState gates taps, so a happy pet ignores further input until that
 * timer fires.
 */
using DRATEREX.Town.Core;
using UnityEngine;
using SVGImporter;

namespace DRATEREX.Town.Mall
{
    public class MallFloor2PetTap : MonoBehaviour, IInitializeable
    {
        [Header("Components")]
        [SerializeField] private SVGRenderer faceToSwap;
        [SerializeField] private SVGAsset happySVG;
        [SerializeField] private SVGAsset sleepSVG;
        [SerializeField] private EffectController effect;
        [SerializeField] private string soundName;

        [Header("State")]
        public petState currentState;

        /// <summary>
        /// -1 means no sound has been started yet, so the first, Initialize-driven StartSleep skips
        /// the stop call.
        /// </summary>
        private int soundID = -1;

        public enum petState
        {
            sleeping,
            happy,
        }
        public void Initialize()
        {
            StartSleep();
        }

        public void ReceiveInput()
        {
            if (currentState == petState.happy)
            {
                return;
            }

            StartHappy();
        }

        void StartSleep()
        {
            // Outside play mode the method returns before any state, graphic, effect or scene
            // sound player is touched.
            if(!Application.isPlaying)
            {
                return;
            }

            currentState = petState.sleeping;
            faceToSwap.vectorGraphics = sleepSVG;
            effect.Play();
            if (soundID != -1)
            {
                LocalSceneManager.Instance.SoundPlayer.Stop(soundID);
            }
        }

        void StartHappy()
        {
            currentState = petState.happy;
            faceToSwap.vectorGraphics = happySVG;
            // Invoke is called by method name, so the name must stay in step with StartSleep.
            Invoke("StartSleep", 2);
            effect.Stop();

            soundID = LocalSceneManager.Instance.SoundPlayer.Play(soundName);
        }
    }
}
