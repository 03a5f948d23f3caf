/*
 * Swings one limb toward the direction its reference body moves, within set angle limits, and lets
 * poses, held items or hovering items pin it to fixed angles. Each LateUpdate first picks a target
 * rotation, unless the limb is locked, holding or reaching. The target comes from the body's
 * movement since the last frame, or is the default angle when the body barely moved. The local
 * rotation then eases a fixed fraction toward the target, and the body position is stored.
 * AnimalLimpManager.SetPose calls the lock methods; reaching starts on the attach slot's hover
 * event and ends itself after half a second.
 */
using System;
using UnityEngine;
using DPCommon;

namespace DRATEREX.Town.Core
{
    public class AnimalLimpMovement : MonoBehaviour, IInitializeable
    {
        [Serializable]
        public struct MovementLimits
        {
            public float upperBoundAngle;
            public float lowerBoundAngle;
            public float defaultAngle;
            public float moveLeftLimit;
            public float moveRightLimit;
            public float moveUpLimit;
            public float moveDownLimit;
        }

        [SerializeField] private Transform referenceBody;
        [SerializeField] private ActionAreaAttachSlot attachSlot;
        [SerializeField] private MovementLimits dragLimits;

        [SerializeField] private float moveSpeedFactor = 1f;
        /// <summary>
        /// Fraction of the remaining rotation closed each frame: at 0.2, a 50-degree gap becomes 40
        /// after one frame.
        /// </summary>
        private float sensitivity = 0.2f;

        /// <summary>
        /// A value of -1 means the limb has no fixed angle for that state, and the matching lock
        /// call leaves the limb unchanged.
        /// </summary>
        [SerializeField] private float lockedSitRotation = -1f;
        [SerializeField] private float lockedSleepRotation = -1f;
        [SerializeField] private float lockedReachItemRotation = -1f;

        private Vector2 lastPos;
        private Quaternion targetRotation;
        private Quaternion defaultRotation;
        private bool reachingToItem;
        private bool holdingItem;
        private bool locked;

        public void Initialize()
        {
            defaultRotation = Quaternion.Euler( 0f, 0f, dragLimits.defaultAngle );
            if( attachSlot != null )
            {
                attachSlot.OnItemHoveringInArea += OnItemHoveredOver;
            }
        }

        public void OnItemHoveredOver( ItemDraggable item )
        {
            ReachItem();
        }

        public void LockToSleep()
        {
            if( lockedSleepRotation != -1f )
            {
                targetRotation = Quaternion.Euler( 0f, 0f, lockedSleepRotation );
                locked = true;
            }
        }

        public void LockToSit()
        {
            if( lockedSitRotation != -1f )
            {
                targetRotation = Quaternion.Euler( 0f, 0f, lockedSitRotation );
                locked = true;
            }
        }

        /// <summary>
        /// Unlike the other locks, this has no -1 check: it always locks, using moveUpLimit as the
        /// angle.
        /// </summary>
        public void LockToStand()
        {
            targetRotation = Quaternion.Euler( 0f, 0f, dragLimits.moveUpLimit );
            locked = true;
        }

        /// <summary>
        /// Sets holdingItem rather than locked, so Unlock does not release it; only UnlockHold
        /// does.
        /// </summary>
        public void LockToHold()
        {
            if( lockedReachItemRotation != -1f )
            {
                targetRotation = Quaternion.Euler( 0f, 0f, lockedReachItemRotation );
                holdingItem = true;
            }
        }

        private void ReachItem()
        {
            // Ignored while locked, while already reaching, or when the limb has no reach angle.
            if( !locked && !reachingToItem && lockedReachItemRotation != -1f )
            {
                targetRotation = Quaternion.Euler( 0f, 0f, lockedReachItemRotation );
                reachingToItem = true;
                // Clears any pending StopReaching before scheduling a new one 0.5 seconds out.
                CancelInvoke( "StopReaching" );
                Invoke( "StopReaching", 0.5f );
            }
        }

        private void StopReaching()
        {
            if( !locked )
            {
                Unlock();
            }
            // Clearing this flag lets LateUpdate return to movement-driven rotation.
            reachingToItem = false;
        }

        public void Lock()
        {
            locked = true;
        }

        public void Unlock()
        {
            locked = false;
        }

        public void UnlockHold()
        {
            holdingItem = false;
        }

        void LateUpdate()
        {
            if( !locked && !holdingItem && !reachingToItem )
            {
                UpdateDragMovement();
            }
            // The easing and the lastPos update run every frame, so locked targets are still eased
            // into and the movement delta never spans more than one frame.
            LerpToTargetRotation();
        }

        private void UpdateDragMovement()
        {
            Vector2 deltaPos = (Vector2)referenceBody.transform.position - lastPos;
            // Moves of 0.1 units or less count as standing still, so the limb drifts back to its
            // default angle.
            if( deltaPos != Vector2.zero && deltaPos.magnitude > 0.1f )
            {
                targetRotation = CalculateTargetRotation( deltaPos );
                // Blends from the current rotation by distance times moveSpeedFactor;
                // Quaternion.Lerp clamps t to 1. A 0.3-unit move at factor 1 goes 30 percent of
                // the way, and a move of 1 unit or more takes the full computed angle.
                targetRotation = Quaternion.Lerp( transform.localRotation, targetRotation, deltaPos.magnitude * moveSpeedFactor );
            }
            else
            {
                targetRotation = defaultRotation;
            }
        }

        private void LerpToTargetRotation()
        {
            transform.localRotation = Quaternion.Lerp( transform.localRotation, targetRotation, sensitivity );
            lastPos = referenceBody.transform.position;
        }

        Quaternion CalculateTargetRotation( Vector2 deltaPos )
        {
            float angle;
            Vector2 angleToAxis = deltaPos.normalized;
            // Negating both components points the angle against the movement, so the limb trails
            // behind: moving right, (1,0), gives atan2(0,-1), which is 180 degrees.
            angle = Mathf.Atan2( angleToAxis.y * -1, deltaPos.normalized.x * -1 ) * Mathf.Rad2Deg;
            // Maps the -180..180 result into 0..360, so -90 becomes 270; the bounds must be given
            // in that range.
            angle = ( angle + 360f ) % 360f;
            angle = ClampAngle( angle, deltaPos );
            return Quaternion.Euler( 0f, 0f, angle );
        }

        float ClampAngle( float angle, Vector2 deltaPos )
        {
            if( angle >= dragLimits.lowerBoundAngle && angle <= dragLimits.upperBoundAngle )
            {
                return angle;
            }

            // Outside the bounds, the dominant axis of movement picks one of four fixed limit
            // angles: a delta of (-2, 1) is mostly leftward and returns moveLeftLimit.
            if( Mathf.Abs( deltaPos.x ) > Mathf.Abs( deltaPos.y ) )
            {
                return deltaPos.x < 0 ? dragLimits.moveLeftLimit : dragLimits.moveRightLimit;
            }
            return deltaPos.y < 0 ? dragLimits.moveDownLimit : dragLimits.moveUpLimit;
        }
    }
}
