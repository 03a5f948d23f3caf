/*
 * Keeps a portal pulsing by shaking its vertical scale without end, and kills that tween when the
 * object is destroyed.
 */
using DG.Tweening;
using UnityEngine;


namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Bubbly animation to make the portal appear alive
    /// </summary>
    public class PortalAnimation : MonoBehaviour
    {
        private Tweener activeTween = null;

        private void OnDestroy()
        {
            if(activeTween != null)
            {
                activeTween.Kill();
            }
        }

        public void PlayActiveAnimation()
        {
            // Each shake lasts 2 seconds, with strength 0.1 on y only and 1 vibration; looping
            // with -1 in yoyo mode repeats it forever.
            activeTween = transform.DOShakeScale(2f, new Vector3(0, 0.1f, 0), 1, 10f).SetLoops(-1, LoopType.Yoyo);
            // A random start delay of up to 0.2 seconds keeps several portals started together
            // from pulsing in step.
            activeTween.SetDelay(UnityEngine.Random.Range(0f, 0.2f));
        }
    }
}
