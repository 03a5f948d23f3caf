using System;
using UnityEngine;

namespace DPCommon
{
    /// <summary>
    /// How a drag behaves: what it moves, how fast it follows the finger, around which point, which
    /// receivers start it and with which camera the finger is read.
    /// </summary>
    [Serializable]
    public class DPDragSettings
    {
        [Serializable]
        public class CustomPivot
        {
            public bool enabled;
            public Vector2 offset;
        }

        public DPDragModeType dragMode = DPDragModeType.MoveTransform;
        public float moveSpeed = 10f;
        public bool autoStartStop = true;
        public CustomPivot customPivot = new CustomPivot();
        public Camera raycastCamera;
        public DPRaycastReceiver[] raycastReceivers = new DPRaycastReceiver[0];
    }

    /// <summary>
    /// The planes a drag may use: the first that holds the finger's point, else the fallback.
    /// </summary>
    [Serializable]
    public class DPDragAreaController
    {
        public DPPlane[] dragPlanes = new DPPlane[0];
        public DPPlane fallbackPlane;

        public DPPlane GetPlane(Vector2 point)
        {
            foreach (DPPlane plane in dragPlanes) {
                if (plane != null && plane.Contains(point)) {
                    return plane;
                }
            }
            return fallbackPlane;
        }
    }
}
