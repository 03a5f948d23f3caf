/*
 * A toy shop window where a touch makes the pig play a random tap animation with its matching
 * sound and a star effect. Touches are ignored while the star is still playing. OnTapOver and
 * OnIdleOver are called from outside this class. They bring back the idle pig and schedule its
 * idle animation after a random delay of 0 to 1 seconds, which keeps the idle animation repeating.
 * A new touch cancels any pending idle call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DRATEREX.Town.Core;
using DPCommon;

namespace DRATEREX.Town.Mall
{
    public class MallFloor1ToyShopWindowAnimationManager : MonoBehaviour
    {
        [SerializeField]
        private Core.StreetSVGAnimator star;
        [SerializeField]
        private Core.StreetSVGAnimator pigIdle;
        [SerializeField]
        private List<Core.StreetSVGAnimator> pigTap;
        [SerializeField]
        private List<string> soundList;

        private int index = 0;

        IEnumerator currentInvoke;

        private void OnDestroy ()
        {
            CancleInvoke ();
        }

        public void OnTouch()
        {
            if(!star.isPlaying)
            {
                CancleInvoke();
                // The same index picks the sound, so soundList needs at least as many entries as
                // pigTap; index is kept so OnTapOver hides this same animator.
                index = UnityEngine.Random.Range(0, pigTap.Count);
                pigTap[index].gameObject.SetActive(true);
                pigTap[index].Play();
                LocalSceneManager.Instance.SoundPlayer.Play(soundList[index]);
                star.Play();
                pigIdle.gameObject.SetActive(false);
            }           
        }

        public void OnIdleOver()
        {
            PlayIdleWithRandomDelay();
        }

        public void OnTapOver()
        {
            PlayIdleWithRandomDelay();
            pigIdle.gameObject.SetActive(true);
            pigTap[index].gameObject.SetActive(false);
        }

        private void PlayIdleWithRandomDelay ()
        {
            float delay = Random.Range (0f, 1f);
            currentInvoke = InvokeHelper.Invoke (PlayIdle, delay);
        }

        void PlayIdle ()
        {
            pigIdle.Play();
        }

        private void CancleInvoke ()
        {
            if (currentInvoke != null)
            {
                InvokeHelper.CancelInvoke (currentInvoke);
            }
        }
    }
}
