/*
 * Moves this object to a fixed viewport position of the override camera, or of the main camera
 * when no override is set, while keeping its current depth from that camera.
 */
using UnityEngine;

namespace DRATEREX.Town.Core{
    public class AutoFitScreen : MonoBehaviour
    {
        [SerializeField] private Vector2 viewPosition;
        [SerializeField] private Camera overrideCamera;
        private void Awake()
        {
            UpdatePosition();
        }

        public void UpdatePosition()
        {
            Camera cam = overrideCamera != null ? overrideCamera : Camera.main;
            if (cam != null)
            {
                // Depth is measured in the camera's local space, so the object keeps its distance
                // and only shifts across the view.
                float z = cam.transform.InverseTransformPoint(transform.position).z;
                // Viewport coordinates run from 0 to 1, so (0.5, 0.5) centers the object.
                Vector3 viewPos = new Vector3(viewPosition.x, viewPosition.y, z);
                transform.position = cam.ViewportToWorldPoint(viewPos);
            }
        }
    }
}
