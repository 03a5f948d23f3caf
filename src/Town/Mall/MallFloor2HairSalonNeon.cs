/*
 * Switches the hair salon neon animation between playing and paused on each Toggle call.
 */
using UnityEngine;

namespace DRATEREX.Town.Mall
{
    public class MallFloor2HairSalonNeon : MonoBehaviour
    {
        [SerializeField]
        private Core.StreetSVGAnimator animator;

        public void Toggle()
        {
            if(animator.isPlaying)
            {
                animator.Pause();
            }
            else
            {
                animator.Play();
            }
        }
    }
}
