/*
 * Builds DOTween sequences that scale a held item up to 1.15 times its size and back to unit scale
 * when let go. Each scale takes 0.15 seconds, and both public methods share one private helper.
 */
using DG.Tweening;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// The grow and shrink of an item taken by the finger and let go.
    /// </summary>
    public static class ItemTweener
    {
        private const float ScaleUpFactor = 1.15f;
        private const float ScaleDuration = 0.15f;

        public static Sequence ScaleUpItemDraggable(ItemDraggable item)
        {
            return Scale(item, Vector3.one * ScaleUpFactor);
        }

        public static Sequence ScaleDownItemDraggable(ItemDraggable item)
        {
            return Scale(item, Vector3.one);
        }

        private static Sequence Scale(ItemDraggable item, Vector3 scale)
        {
            Sequence sequence = DOTween.Sequence();
            // OutBack overshoots the target before settling, so scaling down briefly dips below 1.
            sequence.Append(item.transform.DOScale(scale, ScaleDuration).SetEase(Ease.OutBack));
            return sequence;
        }
    }
}
