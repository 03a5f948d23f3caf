/*
 * Sways a model back and forth around Z between -5° and 5° forever, taking 3 s each way with
 * easing. Play starts the loop only once, because later calls return while the tweener is set. The
 * tween is killed when the object is destroyed.
 */
using UnityEngine;
using DG.Tweening;

namespace DRATEREX.Town.Mall
{
    public class MallHairSalonTVAnimator : MonoBehaviour
    {
        [SerializeField]
        private Transform model;

        private Tweener tweener;

        public void Play()
        {
            if (tweener != null) return;
            model.transform.localEulerAngles = new Vector3(0, 0, -5);
            tweener = model.DOLocalRotate(new Vector3(0, 0, 5), 3, RotateMode.Fast)
                .SetEase(Ease.InOutQuad)
                .SetLoops(-1, LoopType.Yoyo);
        }

        private void TryKillTweener()
        {
            if (tweener != null && tweener.IsPlaying())
            {
                tweener.Kill();
            }
        }

        private void OnDestroy()
        {
            TryKillTweener();
        }
    }
}
