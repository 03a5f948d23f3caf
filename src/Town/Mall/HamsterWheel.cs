/*
 * Spins a wheel while an item sits in this slot. Positioning an item starts rotation, sets the
 * animator's Playing flag and tweens the speed factor smooth up to maxSpeed over 1 s. An
 * interruption waits 0.1 s, tweens smooth back to 0, and clears Playing a second later. Initialize
 * zeroes the speed and, in play mode, checks 0.2 s later whether the slot already holds something.
 */
using UnityEngine;
using DRATEREX.Town.Core;
using DG.Tweening;
using System.Collections;

namespace DRATEREX.Town.Mall
{
    public class HamsterWheel : ActionAreaAttachSlot
    {
        [SerializeField]
        private Animator animator;

        [Range(0, 1)]
        [SerializeField]
        private float maxSpeed = 0.2f;

        /// <summary>
        /// Speed factor, changed only by tweens between 0 and maxSpeed. At 0, Update still runs but
        /// turns the wheel by nothing.
        /// </summary>
        private float smooth = 1f;

        [SerializeField]
        private Transform wheelObj;

        private bool rotate = false;

        private Quaternion targetRotation;

        /// <summary>
        /// Handle of the running stop coroutine, so that a newly positioned item can cancel a
        /// pending stop.
        /// </summary>
        private Coroutine stopSequence;

        private Tweener rotateTweener;

        public override void Initialize()
        {
            base.Initialize();

            smooth = 0f;

            targetRotation = wheelObj.rotation;

            if (Application.isPlaying)
            {
                Invoke("CheckAfterInitialized", 0.2f);
            }
        }

        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            base.OnItemPositioned(itemDraggable);

            if (!isActiveAndEnabled) return;

            if (stopSequence != null)
            {
                // Cancels a pending stop so it can't zero the speed or clear Playing after this
                // item restarts the wheel.
                StopCoroutine(stopSequence);
            }

            rotate = true;
            animator.SetBool("Playing", true);

            TweenRotationSpeed(maxSpeed);
        }

        protected override void OnActionInterrupted(ItemDraggable itemDraggable)
        {
            base.OnActionInterrupted(itemDraggable);

            // StartCoroutine can't run on an inactive object, so an inactive wheel skips the stop
            // sequence.
            if (!isActiveAndEnabled) return;

            stopSequence = StartCoroutine(StopSequence());
        }

        protected override void OnDestroy()
        {
            TryKillTween();

            base.OnDestroy();
        }

        private void CheckAfterInitialized()
        {
            if(possessedObjects.Count > 0)
            {
                rotate = true;
                animator.SetBool("Playing", true);

                TweenRotationSpeed(maxSpeed);
            }
        }

        private IEnumerator StopSequence()
        {
            yield return new WaitForSeconds(0.1f);

            TweenRotationSpeed(0);

            yield return new WaitForSeconds(1f);

            animator.SetBool("Playing", false);
        }

        private void TweenRotationSpeed(float targetSpeed)
        {
            // The running tween is killed first so two tweens never write smooth at once; the new
            // one starts from the current value.
            TryKillTween();

            rotateTweener = DOTween.To(() => smooth, (x) => smooth = x, targetSpeed, 1f);
        }

        private void TryKillTween()
        {
            if (rotateTweener != null && rotateTweener.IsPlaying())
            {
                rotateTweener.Kill();
            }
        }

        void Update()
        {
            if (!rotate) return;
            // targetRotation gains 60° about Z every frame, so its Euler Z cycles through 0, 60 …
            // 300. The wheel turns by the negative of that, scaled by 10 × smooth × deltaTime. At
            // Z 60, smooth 0.2 and 60 fps, for example, that is 2° in one frame.
            targetRotation *= Quaternion.AngleAxis(60.0f, new Vector3(0, 0, 1f));
            wheelObj.Rotate(-targetRotation.eulerAngles * (10 * smooth * Time.deltaTime));
        }
    }
}
