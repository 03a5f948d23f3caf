/*
 * Drives an animal's rig: a pose pushed to every limb, a child or adult body scale, and a body
 * rotation tween for sleeping. SetPose maps each pose to a lock or unlock call on every
 * AnimalLimpMovement in the list. RotateToSleep and RotateToNormal share one bodyTween and kill
 * the running one before starting their own. Finishing a sleep rotation plays one of two sleep
 * particle effects, and returning to normal stops both. Initialize sets up each limb and should
 * run before poses are set.
 */
using DG.Tweening;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class AnimalLimpManager : MonoBehaviour, IInitializeable
    {
        public enum AnimalPose
        {
            Normal,
            Sit,
            Sleep,
            Stand
        }

        public enum AnimalSleepDirection
        {
            /// <summary>
            /// The values carry the sign of the sleep turn: Left rotates the body to +90 degrees
            /// and Right to -90.
            /// </summary>
            Left = 1,
            Right = -1,
        }

        [SerializeField] private Transform bodyTransform, torsoTransform, headTransform;
        [SerializeField] private System.Collections.Generic.List<AnimalLimpMovement> limps;
        [SerializeField] private EffectController sleepParticleLeft, sleepParticleRight;

        public AnimalPose CurrentPose { get { return currentPose; } }
        public Transform BodyTransform { get { return bodyTransform; } }
        public Transform TorsoTransform { get { return torsoTransform; } }
        public Transform HeadTransform { get { return headTransform; } }

        private float sleepTweenDuration = 0.5f;
        private AnimalPose currentPose;
        private Tweener bodyTween;
        /// <summary>
        /// The head sits at this local height in both sizes; only the body scale differs between
        /// child and adult.
        /// </summary>
        private const float headPosition = 2.95f;
        private float childBodyScale = 0.7f;
        private float normalBodyScale = 1f;
        private bool isChild;

        public void Initialize()
        {
            limps.ForEach( limp => limp.Initialize() );
        }

        public void Reset()
        {
            RotateToNormal();
            sleepParticleLeft.Stop();
            sleepParticleRight.Stop();
        }

        public void SetSize( bool isChild )
        {
            this.isChild = isChild;
            // Both branches set the same head position; the branches differ only in body scale,
            // 0.7 for a child against 1.
            if( isChild )
            {
                headTransform.localPosition = Vector3.up * headPosition;
                bodyTransform.localScale = Vector3.one * childBodyScale;
            }
            else
            {
                headTransform.localPosition = Vector3.up * headPosition;
                bodyTransform.localScale = Vector3.one * normalBodyScale;
            }
        }

        public bool IsChild()
        {
            return isChild;
        }

        public void SetPose( AnimalPose pose )
        {
            // Asking for the current pose does nothing. currentPose starts as Normal, so a first
            // SetPose(Normal) also returns here without unlocking the limbs.
            if( pose == currentPose )
            {
                return;
            }
            switch( pose )
            {
                case AnimalPose.Normal: 
                    limps.ForEach( limp => limp.Unlock() );
                    break;

                case AnimalPose.Sit:
                    limps.ForEach( limp => limp.LockToSit() );
                    break;

                case AnimalPose.Sleep:
                    limps.ForEach( limp => limp.LockToSleep() );
                    break;

                case AnimalPose.Stand:
                    limps.ForEach( limp => limp.LockToStand() );
                    break;

                // Reached only for values outside the declared poses, which are treated like
                // Normal.
                default:
                    limps.ForEach( limp => limp.Unlock() );
                    break;
            }
            currentPose = pose;
        }

        public void RotateToSleep( AnimalSleepDirection direction )
        {
            // Left gives 90 and any other value gives -90; RotateMode.Fast takes the shortest path
            // to that angle.
            float horizontalRotationValue = direction != AnimalSleepDirection.Left ? -90 : 90;
            Vector3 value = new Vector3( 0f, 0f, horizontalRotationValue );
            if( bodyTween != null ) bodyTween.Kill();
            bodyTween = bodyTransform.DOLocalRotate( value, sleepTweenDuration, RotateMode.Fast ).OnComplete( () => {
                OnAnimalRotatedToSleep( direction );
            } );
        }

        private void OnAnimalRotatedToSleep( AnimalSleepDirection direction )
        {
            // The effect on the side opposite the direction's name plays: Left plays the
            // right-hand effect.
            if( direction == AnimalSleepDirection.Left )
            {
                sleepParticleRight.Play();
            }
            else
            {
                sleepParticleLeft.Play();
            }
            // A null bodyTween means no body rotation is running.
            bodyTween = null;
        }

        public void RotateToNormal()
        {
            sleepParticleLeft.Stop();
            sleepParticleRight.Stop();
            if( bodyTween != null ) bodyTween.Kill();
            bodyTween = bodyTransform.DOLocalRotate( Vector3.zero, sleepTweenDuration, RotateMode.Fast ).OnComplete( OnAnimalRotatedToNormal );
        }

        private void OnAnimalRotatedToNormal()
        {
            bodyTween = null;
        }

        private void OnDestroy()
        {
            // IsActive avoids killing a tween that has already finished or been cleaned up.
            if( bodyTween != null && bodyTween.IsActive() )
            {
                bodyTween.Kill();
            }
        }
    }
}
