using UnityEngine;

namespace DPCommon
{
    /// <summary>
    /// The plane a drag moves on: its depth is the object's z, and a 2D collider on it, when there
    /// is one, bounds where a dragged object may go.
    /// </summary>
    public class DPPlane : MonoBehaviour
    {
        [SerializeField]
        private Collider2D area;

        public bool Contains(Vector2 point)
        {
            return area == null || area.OverlapPoint(point);
        }

        /// <summary>
        /// The point on the plane nearest to the given one.
        /// </summary>
        public Vector3 ClosestPoint(Vector3 point)
        {
            Vector3 result = new Vector3(point.x, point.y, transform.position.z);
            if (area != null) {
                Bounds bounds = area.bounds;
                result.x = Mathf.Clamp(result.x, bounds.min.x, bounds.max.x);
                result.y = Mathf.Clamp(result.y, bounds.min.y, bounds.max.y);
            }
            return result;
        }
    }
}
