/*
 * Drives a 2D drag from the framework's touch input. A touch on one of its receivers claims that
 * finger and subscribes to the global move and lift events. Each move sets a target point on the
 * drag plane (or turns the object in the rotate modes), and LateUpdate eases the object toward the
 * target. Lifting the finger, disabling the component or calling ForceStopDragging snaps the
 * object to its target, raises the end event and releases the finger.
 */
using UnityEngine;

namespace DPCommon
{
    /// <summary>
    /// A drag on the 2D plane: a touch on one of its receivers takes the finger, and while the
    /// drag runs the object follows the finger on the drag plane (moving, or turning around its
    /// position in the rotate modes) until the finger lifts. With autoStartStop off, the finger is
    /// taken but the drag waits until it is switched back on.
    /// </summary>
    public class DPDrag2D : DPDrag
    {
        /// <summary>
        /// -1 means no finger is held. Any other value is the id of the finger this drag follows.
        /// </summary>
        private int fingerId = -1;
        private bool dragging;
        /// <summary>
        /// The finger's world point at the previous event. Rotation is measured from it.
        /// </summary>
        private Vector2 lastFingerPoint;
        /// <summary>
        /// The offset from the finger to the object, kept for the whole drag so the object does not
        /// jump onto the finger.
        /// </summary>
        private Vector3 grabOffset;
        /// <summary>
        /// The point LateUpdate eases toward. It is set at the start, on every move, and on lift.
        /// </summary>
        private Vector3 targetPosition;

        public override bool IsDragging {
            get { return dragging; }
        }

        private DPRaycastReceiver[] Receivers {
            get {
                if (settings.raycastReceivers == null || settings.raycastReceivers.Length == 0) {
                    // When no receivers are set, the object's own receiver is used and stored back
                    // into the settings. If the object has none, the array holds a null, which the
                    // loops skip.
                    settings.raycastReceivers = new[] { GetComponent<DPRaycastReceiver>() };
                }
                return settings.raycastReceivers;
            }
        }

        private void OnEnable()
        {
            foreach (DPRaycastReceiver receiver in Receivers) {
                if (receiver != null) {
                    // Removing before adding keeps the handler from being registered twice if
                    // OnEnable runs again.
                    receiver.OnTouch -= HandleOnTouch;
                    receiver.OnTouch += HandleOnTouch;
                }
            }
        }

        private void OnDisable()
        {
            foreach (DPRaycastReceiver receiver in Receivers) {
                if (receiver != null) {
                    receiver.OnTouch -= HandleOnTouch;
                }
            }
            // Disabling ends a running drag, so the end event still fires and the finger is let
            // go.
            ForceStopDragging();
        }

        /// <summary>
        /// Ends the drag where the finger last was.
        /// </summary>
        public override void ForceStopDragging()
        {
            // The finger is released whether or not a drag was running. This covers a finger that
            // was claimed while autoStartStop was off.
            ReleaseFinger();
            if (dragging) {
                dragging = false;
                if (settings.dragMode == DPDragModeType.MoveTransform || settings.dragMode == DPDragModeType.MovePhysics) {
                    // In the move modes the object snaps to its target, so a drag that ends
                    // mid-ease still lands where the finger left it.
                    transform.position = targetPosition;
                }
                RaiseDragEnd();
            }
        }

        private void HandleOnTouch(DPRaycastHit hit)
        {
            // Only one finger at a time: touches from other fingers are ignored until this one
            // lifts.
            if (fingerId != -1) {
                return;
            }

            fingerId = hit.touch.fingerId;
            lastFingerPoint = FingerPoint(hit.touch.touchPosition);
            // Moves and lifts come from the global input rather than the receiver, so the drag
            // keeps following the finger after it leaves the receiver's area.
            DPInput.Instance.OnTouching += HandleOnTouching;
            DPInput.Instance.OnTouchUp += HandleOnTouchUp;

            if (settings.autoStartStop) {
                StartDragging();
            }
        }

        private void HandleOnTouching(DPTouch touch)
        {
            // Events from fingers other than the claimed one are ignored.
            if (touch.fingerId != fingerId) {
                return;
            }

            if (!dragging) {
                // With autoStartStop off, the finger stays claimed but nothing moves. The drag
                // starts on the first move after the setting is switched back on.
                if (!settings.autoStartStop) {
                    return;
                }
                StartDragging();
            }

            Vector2 point = FingerPoint(touch.touchPosition);
            if (settings.dragMode == DPDragModeType.RotateTransform || settings.dragMode == DPDragModeType.RotatePhysics) {
                Vector2 from = lastFingerPoint - (Vector2)transform.position;
                Vector2 to = point - (Vector2)transform.position;
                // The turn is the angle between the vectors from the object to the last and the
                // current finger point. Example: from (1, 0) to (0, 1) gives π/2, so 90°. Crossing
                // the negative x axis can give a value near ±360°, which leaves the object facing
                // the same way.
                float angle = Mathf.Atan2(to.y, to.x) - Mathf.Atan2(from.y, from.x);
                transform.Rotate(0f, 0f, angle * Mathf.Rad2Deg, Space.World);
            } else if (settings.dragMode != DPDragModeType.Idle) {
                // In the move modes the target is the finger point plus the grab offset, placed on
                // the drag plane. Idle mode neither moves nor turns, but still raises the drag
                // event.
                targetPosition = OnPlane((Vector3)point + grabOffset);
            }
            lastFingerPoint = point;

            RaiseDragging();
        }

        private void HandleOnTouchUp(DPTouch touch)
        {
            if (touch.fingerId != fingerId) {
                return;
            }
            // The lift point gives the final target, and ForceStopDragging then snaps the object
            // onto it.
            if (dragging && (settings.dragMode == DPDragModeType.MoveTransform || settings.dragMode == DPDragModeType.MovePhysics)) {
                targetPosition = OnPlane((Vector3)FingerPoint(touch.touchPosition) + grabOffset);
            }
            ForceStopDragging();
        }

        private void StartDragging()
        {
            dragging = true;
            // Without a custom pivot the offset keeps the object where it was relative to the
            // finger. Example: object at (2, 1) and finger at (1.5, 0.5) give an offset of (0.5,
            // 0.5); when the finger reaches (3, 3) the target is (3.5, 3.5).
            Vector3 pivot = settings.customPivot.enabled ? (Vector3)settings.customPivot.offset : transform.position - (Vector3)lastFingerPoint;
            // Depth is dropped from the offset; OnPlane sets the target's depth.
            grabOffset = new Vector3(pivot.x, pivot.y, 0f);
            // The target starts where the object is, so nothing moves until the first finger move.
            targetPosition = transform.position;
            RaiseDragStart();
        }

        private void LateUpdate()
        {
            if (!dragging || settings.dragMode == DPDragModeType.Idle || settings.dragMode == DPDragModeType.RotateTransform
                || settings.dragMode == DPDragModeType.RotatePhysics) {
                return;
            }

            // Follows the finger with the settings' speed; close enough snaps onto it.
            float step = Mathf.Clamp01(settings.moveSpeed * 10f * Time.deltaTime);
            Vector3 position = Vector3.Lerp(transform.position, targetPosition, step);
            // Within 0.001 units (a squared distance under 1e-6) the object snaps onto the target,
            // so the easing ends instead of creeping forever.
            transform.position = (position - targetPosition).sqrMagnitude < 1e-6f ? targetPosition : position;
        }

        private void ReleaseFinger()
        {
            // Calling this with no finger held does nothing, so it can be called from every stop
            // path.
            if (fingerId == -1) {
                return;
            }
            fingerId = -1;
            DPInput.Instance.OnTouching -= HandleOnTouching;
            DPInput.Instance.OnTouchUp -= HandleOnTouchUp;
        }

        private Vector2 FingerPoint(Vector2 screenPosition)
        {
            // The settings' raycast camera is used when set; otherwise the main camera.
            Camera dragCamera = settings.raycastCamera != null ? settings.raycastCamera : Camera.main;
            // The conversion to Vector2 drops depth, leaving the world x and y under the finger.
            return dragCamera.ScreenToWorldPoint(screenPosition);
        }

        private Vector3 OnPlane(Vector3 point)
        {
            DPPlane plane = dragAreaController.GetPlane(point);
            // When the controller has no plane for the point, the point is used as it is, at the
            // object's current depth.
            return plane != null ? plane.ClosestPoint(point) : new Vector3(point.x, point.y, transform.position.z);
        }

        private void OnDestroy()
        {
            // Releasing here takes the handlers off the global input, which would otherwise keep a
            // reference to this object after it is destroyed.
            ReleaseFinger();
        }
    }
}
