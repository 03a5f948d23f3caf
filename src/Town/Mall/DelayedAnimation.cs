/*
 * After CallNext, waits a random one to six seconds, then reverses the StreetSVGAnimator's
 * direction and plays it.
 */
namespace DRATEREX.Town.Mall
{
    using DRATEREX.Town.Core;
    using UnityEngine;
    public class DelayedAnimation : MonoBehaviour
    {

        [SerializeField]
        private StreetSVGAnimator anim;

        public void CallNext()
        {
            Invoke("Next", UnityEngine.Random.Range(1f, 6f));
        }
        private void Next()
        {
            anim.direction = !anim.direction;
            anim.Play();
        }
    }
}
