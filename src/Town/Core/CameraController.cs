using System;
using System.Collections.Generic;
using DG.Tweening;
using DPCommon;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Moves the scene's camera: a drag on empty floor scrolls it, a dragged item near the edge of
    /// the view pulls it along, and it always stays within the scene's bounds. It also maps world
    /// points onto the floor, which the sorting of items uses.
    /// </summary>
    public class CameraController : MonoBehaviour
    {
        [SerializeField]
        private Camera mainCamera;

        /// <summary>
        /// The part of the world the camera may show.
        /// </summary>
        [SerializeField]
        private Rect cameraBounds;

        /// <summary>
        /// The floor the items stand on, from its bottom to its top.
        /// </summary>
        [SerializeField]
        private Rect floorArea;

        [SerializeField]
        private CameraControllerDirection movementDirection = CameraControllerDirection.Horizontal;

        /// <summary>
        /// Part of the view's width, at each side, where a dragged item pulls the camera.
        /// </summary>
        [SerializeField]
        private float edgeMargin = 0.15f;

        [SerializeField]
        private float followSpeed = 8f;

        /// <summary>
        /// How far the camera goes down to show the animal dock.
        /// </summary>
        [SerializeField]
        private float downOffset = 3f;

        private readonly List<ItemDraggable> dynamicTargets = new List<ItemDraggable>();
        private bool locked;
        private bool initialized;
        private int dragFingerId = -1;
        private Vector2 lastFingerScreenPosition;
        private Tweener downTweener;
        private float restingY;

        public Camera MainCamera {
            get { return mainCamera; }
        }

        public void Initialize()
        {
            if (mainCamera == null) {
                mainCamera = GetComponent<Camera>() != null ? GetComponent<Camera>() : Camera.main;
            }

            if (!initialized && Application.isPlaying) {
                DPInput.Instance.OnTouchDown += HandleOnTouchDown;
                DPInput.Instance.OnTouching += HandleOnTouching;
                DPInput.Instance.OnTouchUp += HandleOnTouchUp;
                initialized = true;
            }
            ClampToBounds();
            if (mainCamera != null) {
                restingY = mainCamera.transform.position.y;
            }
        }

        private void OnDestroy()
        {
            if (initialized) {
                DPInput.Instance.OnTouchDown -= HandleOnTouchDown;
                DPInput.Instance.OnTouching -= HandleOnTouching;
                DPInput.Instance.OnTouchUp -= HandleOnTouchUp;
            }
            if (downTweener != null) {
                downTweener.Kill();
            }
        }

        public void LockCameraMovement()
        {
            locked = true;
            dragFingerId = -1;
        }

        public void UnlockCameraMovement()
        {
            locked = false;
        }

        public void AddDynamicTarget(ItemDraggable target)
        {
            if (!dynamicTargets.Contains(target)) {
                dynamicTargets.Add(target);
            }
            // An item taken by the finger ends a scroll that the same finger may have started.
            dragFingerId = -1;
        }

        public void RemoveDynamicTarget(ItemDraggable target)
        {
            dynamicTargets.Remove(target);
        }

        /// <summary>
        /// Lowers the camera to show the dock, or raises it back, then calls back.
        /// </summary>
        public void CameraDownOrUp(bool down, float duration, Action onComplete)
        {
            if (downTweener != null) {
                downTweener.Kill();
            }
            float targetY = restingY - (down ? downOffset : 0f);
            downTweener = mainCamera.transform.DOMoveY(targetY, duration).OnComplete(() => {
                if (onComplete != null) {
                    onComplete();
                }
            });
        }

        /// <summary>
        /// The point's place on the floor, from (0, 0) at its bottom left to (1, 1) at its top
        /// right; points off the floor give its nearest edge.
        /// </summary>
        public Vector3 WorldToClosestFloorportPoint(Vector3 worldPoint)
        {
            Rect floor = floorArea.width > 0 && floorArea.height > 0 ? floorArea : cameraBounds;
            if (floor.width <= 0 || floor.height <= 0) {
                return mainCamera.WorldToViewportPoint(worldPoint);
            }
            return new Vector3(
                Mathf.InverseLerp(floor.xMin, floor.xMax, worldPoint.x),
                Mathf.InverseLerp(floor.yMin, floor.yMax, worldPoint.y),
                0f);
        }

        private void HandleOnTouchDown(DPTouch touch)
        {
            if (locked || dragFingerId != -1 || IsDraggingTarget() || mainCamera == null) {
                return;
            }

            Vector2 world = mainCamera.ScreenToWorldPoint(touch.touchPosition);
            foreach (RaycastHit2D hit in Physics2D.RaycastAll(world, Vector2.zero)) {
                if (hit.collider.GetComponentInParent<ICameraBlocker>() != null) {
                    return;
                }
            }

            dragFingerId = touch.fingerId;
            lastFingerScreenPosition = touch.touchPosition;
        }

        private void HandleOnTouching(DPTouch touch)
        {
            if (touch.fingerId != dragFingerId || locked) {
                return;
            }

            Vector3 delta = mainCamera.ScreenToWorldPoint(lastFingerScreenPosition) - mainCamera.ScreenToWorldPoint(touch.touchPosition);
            lastFingerScreenPosition = touch.touchPosition;
            Move(delta);
        }

        private void HandleOnTouchUp(DPTouch touch)
        {
            if (touch.fingerId == dragFingerId) {
                dragFingerId = -1;
            }
        }

        private void LateUpdate()
        {
            if (locked || mainCamera == null) {
                return;
            }

            dynamicTargets.RemoveAll(target => target == null);
            foreach (ItemDraggable target in dynamicTargets) {
                if (target.Drag == null || !target.Drag.IsDragging) {
                    continue;
                }
                float viewportX = mainCamera.WorldToViewportPoint(target.transform.position).x;
                if (viewportX < edgeMargin) {
                    Move(Vector3.left * followSpeed * Time.deltaTime);
                } else if (viewportX > 1f - edgeMargin) {
                    Move(Vector3.right * followSpeed * Time.deltaTime);
                }
            }
        }

        private bool IsDraggingTarget()
        {
            return dynamicTargets.Exists(target => target != null && target.Drag != null && target.Drag.IsDragging);
        }

        private void Move(Vector3 delta)
        {
            if ((movementDirection & CameraControllerDirection.Horizontal) == 0) {
                delta.x = 0f;
            }
            if ((movementDirection & CameraControllerDirection.Vertical) == 0) {
                delta.y = 0f;
            }
            delta.z = 0f;
            mainCamera.transform.position = BoundedCenter(mainCamera.transform.position + delta);
        }

        private void ClampToBounds()
        {
            if (mainCamera != null) {
                mainCamera.transform.position = BoundedCenter(mainCamera.transform.position);
            }
        }

        /// <summary>
        /// Along the directions the camera moves in, the nearest position whose whole view lies
        /// within the bounds; a view wider than the bounds is centred on them.
        /// </summary>
        private Vector3 BoundedCenter(Vector3 position)
        {
            if (cameraBounds.width <= 0 || cameraBounds.height <= 0) {
                return position;
            }
            float halfHeight = mainCamera.orthographicSize;
            float halfWidth = halfHeight * mainCamera.aspect;
            if ((movementDirection & CameraControllerDirection.Horizontal) != 0) {
                position.x = cameraBounds.width <= 2f * halfWidth ? cameraBounds.center.x : Mathf.Clamp(position.x, cameraBounds.xMin + halfWidth, cameraBounds.xMax - halfWidth);
            }
            if ((movementDirection & CameraControllerDirection.Vertical) != 0) {
                position.y = cameraBounds.height <= 2f * halfHeight ? cameraBounds.center.y : Mathf.Clamp(position.y, cameraBounds.yMin + halfHeight, cameraBounds.yMax - halfHeight);
            }
            return position;
        }
    }
}
