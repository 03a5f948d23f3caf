/*
 * Spins the cinema's two signs endlessly in opposite directions once they are initialized in play
 * mode. Toggle pauses or resumes both spins.
 */
using UnityEngine;
using DRATEREX.Town.Core;
using DG.Tweening;

namespace DRATEREX.Town.Mall
{
    public class MallFloor3CinemaSign : ObjectInitializer
    {
        [SerializeField] private Transform leftSign;
        [SerializeField] private Transform rightSign;

        /// <summary>
        /// Starts as true because the spins begin running at Initialize, so the first Toggle pauses
        /// them.
        /// </summary>
        private bool isRotating = true;

        private void OnDestroy()
        {
            leftSign.DOKill();
            rightSign.DOKill();
        }

        public override void Initialize()
        {
            base.Initialize();

            if (Application.isPlaying)
            {
                // A loop count of -1 repeats forever. LocalAxisAdd adds a full turn on every loop:
                // the left sign turns once every 2.5 s, and the right sign turns the other way
                // once every 2 s.
                leftSign.DOLocalRotate(new Vector3(0, 0, 360), 2.5f, RotateMode.LocalAxisAdd).SetLoops(-1).SetEase(Ease.Linear);
                rightSign.DOLocalRotate(new Vector3(0, 0, -360), 2, RotateMode.LocalAxisAdd).SetLoops(-1).SetEase(Ease.Linear);
            }
        }

        public void Toggle()
        {
            isRotating = !isRotating;

            if (isRotating)
            {
                leftSign.DOPlay();
                rightSign.DOPlay();
            } else
            {
                leftSign.DOPause();
                rightSign.DOPause();
            }
        }
    }
}
