/*
 * Drives a fountain through start, loop and end water animations, showing one animator at a time
 * and recording the current phase in waterState. Play and Stop begin the start and end phases.
 * PlayStartAnimationEnd moves from start into loop, and PlayEndAnimationEnd marks the fountain
 * stopped, so whatever calls them when each animation finishes keeps the cycle moving. The
 * fountain sound starts with the start phase and stops with the end phase.
 */
using UnityEngine;
using DG.Tweening;

namespace DRATEREX.Town.Mall
{
    public class MallFloor1FountainWater : MonoBehaviour
    {
        public enum FountainWaterState
        {
            stopped = 0,
            start,
            loop,
            end
        }

        //Public
        [SerializeField]
        public FountainWaterState waterState;

        //Editor
        [SerializeField]
        private Core.StreetSVGAnimator startAnimaton;
        [SerializeField]
        private Core.StreetSVGAnimator loopAnimation;
        [SerializeField]
        private Core.StreetSVGAnimator endAnimation;
        [SerializeField]
        private float delayTime;

        /// <summary>
        /// A value of -1 means no fountain sound is playing.
        /// </summary>
        private int soundID = -1;

        public void Play()
        {
            PlayStartAnimation();
        }

        public void Stop()
        {
            PlayEndAnimation();
        }

        public void SetState(FountainWaterState state)
        {
            switch(state)
            {
                case FountainWaterState.stopped:
                    // Only hides the animators; waterState and any playing sound are left
                    // unchanged.
                    loopAnimation.gameObject.SetActive(false);
                    startAnimaton.gameObject.SetActive(false);
                    endAnimation.gameObject.SetActive(false);
                    break;
                case FountainWaterState.start:
                    PlayStartAnimation();
                    break;
                case FountainWaterState.loop:
                    PlayLoopAnimation();
                    break;
                case FountainWaterState.end:
                    PlayEndAnimation();
                    break;
            }
        }

        private void PlayStartAnimation()
        {
            startAnimaton.Restart();
            startAnimaton.gameObject.SetActive(true);
            loopAnimation.gameObject.SetActive(false);
            endAnimation.gameObject.SetActive(false);
            waterState = FountainWaterState.start;

            // Prevents a repeated start from layering a second fountain sound on top of the first.
            if (soundID == -1)
            {
                soundID = Core.LocalSceneManager.Instance.SoundPlayer.Play("General_WaterFountain", transform);
            }
        }

		// POST: start -> loop
        public void PlayStartAnimationEnd()
        {
            PlayLoopAnimation();
        }

        private void PlayLoopAnimation()
        {
            loopAnimation.Restart();
            loopAnimation.gameObject.SetActive(true);
            startAnimaton.gameObject.SetActive(false);
            endAnimation.gameObject.SetActive(false);
            waterState = FountainWaterState.loop;
        }
        private void PlayEndAnimation()
        {
            endAnimation.Restart();
            endAnimation.gameObject.SetActive(true);
            startAnimaton.gameObject.SetActive(false);
            loopAnimation.gameObject.SetActive(false);
            waterState = FountainWaterState.end;

            if (soundID != -1)
            {
                Core.LocalSceneManager.Instance.SoundPlayer.Stop(soundID);
                soundID = -1;
            }
        }
		// POST: end -> stoped
        public void PlayEndAnimationEnd()
        {
            waterState = FountainWaterState.stopped;
        }
	}
}
