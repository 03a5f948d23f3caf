/*
 * Sways every direct child of this object with a DOTween rotation that loops back and forth
 * forever. Each child gets its own random angle and duration, and all tweens are killed when this
 * object is destroyed.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Handle tree animation
    /// </summary>
    public class TreeAnimation : MonoBehaviour
    {
        private List<Tweener> activeTweens = new List<Tweener>();
        
        void OnDestroy()
        {
            // The loops never end on their own, so they are killed here to stop them targeting
            // destroyed transforms.
            foreach(Tweener tween in activeTweens)
            {
                tween.Kill();
            }
        }

        public void PlayIdleAnimation()
        {
            int treeCount = transform.childCount;
            for(int i = 0; i < treeCount; i++)
            {
                Transform treeTransform = transform.GetChild(i);

                // For example, an angle of 4° over 2.5 s rotates that tree to 4° on Z and back.
                // Random values per tree keep them out of step.
                float rotateAngle = Random.Range(3.0f, 5.0f);
                float rotateDuration = Random.Range(2.0f, 3.0f);
                
                Tweener tweener = treeTransform.DORotate(new Vector3( 0.0f, 0.0f, rotateAngle), rotateDuration);
                tweener.SetLoops(-1, LoopType.Yoyo);

                activeTweens.Add(tweener);
            }
        }
    }
}
