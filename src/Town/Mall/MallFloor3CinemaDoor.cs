/*
 * Slides the cinema's two door panels apart or together with DOTween whenever the base
 * animated-door logic calls PlayDoorAnimation, and switches between two looping background sounds
 * to match. In play mode, Initialize registers OnInitialized with the scene manager. That callback
 * starts both sounds and mutes the "open" one. Door moves change the audio only after that point.
 * Interaction is disabled while a slide runs and comes back when the left panel's tween completes.
 */
using UnityEngine;
using DRATEREX.Town.Core;
using DG.Tweening;

namespace DRATEREX.Town.Mall
{
    public class MallFloor3CinemaDoor : SceneDoorByAnimator
    {
        [SerializeField] private Transform leftDoor;
        [SerializeField] private Transform rightDoor;

        private Tweener leftTweener;
        private Tweener rightTweener;

        private int openedSoundID;
        private int closedSoundID;

        private bool isInit;

        /// <summary>
        /// Closed positions mirror this value: the left panel returns to -2.45 and the right panel
        /// to 2.45.
        /// </summary>
        private readonly float originalLocalX = 2.45f;
        private readonly float lefttargetLocalX = -7.4f;
        private readonly float righttargetLocalX = 7.2f;
        private readonly float duration = 0.75f;

        private void OnDestroy()
        {
            TryToKillTweener(leftTweener);
            TryToKillTweener(rightTweener);
        }

        public override void Initialize()
        {
            base.Initialize();

            if (Application.isPlaying)
            {
                // Removing the handler before adding it keeps one subscription even if Initialize
                // runs more than once.
                LocalSceneManager.Instance.OnSceneInitialized -= OnInitialized;
                LocalSceneManager.Instance.OnSceneInitialized += OnInitialized;
            }
        }

        private void OnInitialized()
        {
            isInit = true;

            // Both loops start together, and ToggleBackgroundNoise then mutes one of them, so the
            // door only swaps volumes and never restarts playback.
            openedSoundID = LocalSceneManager.Instance.SoundPlayer.Play("ThirdFloor_Movie_Action", transform);
            closedSoundID = LocalSceneManager.Instance.SoundPlayer.Play("ThirdFloor_Movie_Muffled", transform);

            ToggleBackgroundNoise(false);
        }

        protected override void PlayDoorAnimation(bool open)
        {
            // A request that arrives while the left slide is still playing is ignored. The door
            // then keeps its current motion.
            if (leftTweener != null && leftTweener.IsPlaying()) return;

            if (leftTweener != null)
            {
                leftTweener.Kill();
                rightTweener.Kill();
            }

            if (open)
            {
                leftTweener = leftDoor.DOLocalMoveX(lefttargetLocalX, duration).SetEase(Ease.InOutQuad);
                rightTweener = rightDoor.DOLocalMoveX(righttargetLocalX, duration).SetEase(Ease.InOutQuad);
            } else
            {
                leftTweener = leftDoor.DOLocalMoveX(-originalLocalX, duration).SetEase(Ease.InOutQuad);
                rightTweener = rightDoor.DOLocalMoveX(originalLocalX, duration).SetEase(Ease.InOutQuad);
            }

            // Both tweens share one duration, so the left panel's completion stands for both of
            // them.
            leftTweener.OnComplete(() => { canInteract = true; });

            canInteract = false;

            // Before OnInitialized runs, the sound ids are not yet assigned, so the volumes are
            // left alone.
            if (isInit)
            {
                ToggleBackgroundNoise(open);
            }
        }

        private void TryToKillTweener(Tweener tweener)
        {
            if (leftTweener != null && leftTweener.IsActive())
            {
                leftTweener.Kill();
                rightTweener.Kill();
            }
        }

        private void ToggleBackgroundNoise(bool isDoorOpen)
        {
            LocalSceneManager.Instance.SoundPlayer.SetVolume(openedSoundID, isDoorOpen ? 1 : 0, true);
            LocalSceneManager.Instance.SoundPlayer.SetVolume(closedSoundID, isDoorOpen ? 0 : 1, true);
        }
    }
}
