/*
 * Sets the lamp's SVG frame animator to frame 1 when Toggle gets true and to frame 0 when it gets
 * false.
 */
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
    public class MallFloor2ToiletLamp : MonoBehaviour
    {
        [SerializeField] private SVGFrameAnimator animator;

        public void Toggle(bool isEnable)
        {
            if (!isEnable)
            {
                animator.frameIndex = 0;
            }
            else
            {
                animator.frameIndex = 1;
            }
        }
    }
}
