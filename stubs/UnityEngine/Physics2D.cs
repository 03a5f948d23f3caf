// Engine stand-in (Unity): 2D colliders and the ray and point queries over the enabled colliders
// of active objects in the loaded scenes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    /// <summary>
    /// Each collider exposes its outline as world-space point arrays, made by passing the local
    /// shapes through its transform. Closed outlines answer point tests by even-odd crossing, and
    /// an edge never contains a point. RaycastAll takes each enabled collider on a layer in the
    /// mask and finds the nearest segment crossing along the ray, or 0 when the origin lies inside
    /// a closed shape. It then sorts the hits by distance.
    /// </summary>
    public abstract class Collider2D : Behaviour {
        [SerializeField] private Vector2 m_Offset;

        public Vector2 offset { get => m_Offset; set => m_Offset = value; }

        /// <summary>The outline in local space (offset included); a polygon's paths, or an edge's open line.</summary>
        internal abstract IEnumerable<Vector2[]> LocalShapes();
        internal virtual bool IsClosed => true;

        internal IEnumerable<Vector2[]> WorldShapes() =>
            LocalShapes().Select(shape => shape.Select(p => (Vector2)transform.TransformPoint(p)).ToArray());

        public Bounds bounds {
            get {
                Vector2[] points = WorldShapes().SelectMany(s => s).ToArray();
                if (points.Length == 0) return new Bounds(transform.position, Vector3.zero);
                Bounds b = new Bounds(points[0], Vector3.zero);
                foreach (Vector2 p in points) b.Encapsulate(p);
                b.center = new Vector3(b.center.x, b.center.y, transform.position.z);
                return b;
            }
        }

        public bool OverlapPoint(Vector2 point) => IsClosed && WorldShapes().Any(shape => Inside(shape, point));

        private static bool Inside(Vector2[] polygon, Vector2 p) {
            bool inside = false;
            for (int i = 0, j = polygon.Length - 1; i < polygon.Length; j = i++) {
                Vector2 a = polygon[i], b = polygon[j];
                if ((a.y > p.y) != (b.y > p.y) && p.x < (b.x - a.x) * (p.y - a.y) / (b.y - a.y) + a.x) inside = !inside;
            }
            return inside;
        }

        /// <summary>Distance along the ray to the first crossing of the outline, or 0 when the origin is inside.</summary>
        internal float? Cast(Vector2 origin, Vector2 direction, float distance) {
            Vector2[][] shapes = WorldShapes().ToArray();
            if (IsClosed && shapes.Any(shape => Inside(shape, origin))) return 0f;
            if (direction == Vector2.zero) return null;
            float? best = null;
            Vector2 end = origin + direction.normalized * distance;
            foreach (Vector2[] shape in shapes) {
                int edges = IsClosed ? shape.Length : shape.Length - 1;
                for (int i = 0; i < edges; i++) {
                    float? t = Intersect(origin, end, shape[i], shape[(i + 1) % shape.Length]);
                    if (t.HasValue && (!best.HasValue || t.Value * distance < best.Value)) best = t.Value * distance;
                }
            }
            return best;
        }

        private static float? Intersect(Vector2 p, Vector2 p2, Vector2 q, Vector2 q2) {
            Vector2 r = p2 - p, s = q2 - q;
            float denominator = r.x * s.y - r.y * s.x;
            if (Math.Abs(denominator) < 1e-9f) return null;
            Vector2 qp = q - p;
            float t = (qp.x * s.y - qp.y * s.x) / denominator;
            float u = (qp.x * r.y - qp.y * r.x) / denominator;
            return t >= 0 && t <= 1 && u >= 0 && u <= 1 ? t : (float?)null;
        }
    }

    public class BoxCollider2D : Collider2D {
        [SerializeField] private Vector2 m_Size = Vector2.one;

        public Vector2 size { get => m_Size; set => m_Size = value; }

        internal override IEnumerable<Vector2[]> LocalShapes() {
            Vector2 h = m_Size / 2, o = offset;
            yield return new[] { o + new Vector2(-h.x, -h.y), o + new Vector2(h.x, -h.y), o + new Vector2(h.x, h.y), o + new Vector2(-h.x, h.y) };
        }
    }

    public class PolygonCollider2D : Collider2D {
        [SerializeField] private List<Vector2[]> m_Paths = new List<Vector2[]>();

        public int pathCount { get => m_Paths.Count; set { while (m_Paths.Count < value) m_Paths.Add(new Vector2[0]); while (m_Paths.Count > value) m_Paths.RemoveAt(m_Paths.Count - 1); } }
        public Vector2[] points { get => m_Paths.Count > 0 ? m_Paths[0] : new Vector2[0]; set => SetPath(0, value); }
        public Vector2[] GetPath(int index) => (Vector2[])m_Paths[index].Clone();

        public void SetPath(int index, Vector2[] path) {
            if (index >= m_Paths.Count) pathCount = index + 1;
            m_Paths[index] = (Vector2[])path.Clone();
        }

        internal override IEnumerable<Vector2[]> LocalShapes() => m_Paths.Select(p => p.Select(v => v + offset).ToArray());
    }

    public class EdgeCollider2D : Collider2D {
        [SerializeField] private Vector2[] m_Points = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };

        public Vector2[] points { get => (Vector2[])m_Points.Clone(); set => m_Points = (Vector2[])value.Clone(); }

        internal override bool IsClosed => false;
        internal override IEnumerable<Vector2[]> LocalShapes() { yield return m_Points.Select(v => v + offset).ToArray(); }
    }

    /// <summary>
    /// This stub has no conversion to bool, so a hit can't be tested with if (hit) as in Unity;
    /// check collider against null instead.
    /// </summary>
    public struct RaycastHit2D {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics2D {
        public const int DefaultRaycastLayers = ~(1 << 2);

        private static IEnumerable<Collider2D> Colliders(int layerMask) =>
            Engine.FindObjectsOfType(typeof(Collider2D)).Cast<Collider2D>()
                .Where(c => c.enabled && ((1 << c.gameObject.layer) & layerMask) != 0);

        /// <summary>Every collider that the ray meets within distance, nearest first; a zero direction is a point query.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) {
            if (float.IsInfinity(distance)) distance = 1e6f;
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Colliders(layerMask)) {
                float? d = c.Cast(origin, direction, distance);
                if (d.HasValue) hits.Add(new RaycastHit2D { collider = c, distance = d.Value, point = origin + direction.normalized * d.Value });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
    }
}
