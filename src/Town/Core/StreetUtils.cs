using UnityEngine;

namespace DRATEREX.Town.Core {
    /// <summary>
    /// Static helpers for particles, random points, arc paths, arrays and closest points on
    /// colliders.
    /// </summary>
    public class StreetUtils {
        //Particle helper method for common structure
        public static ParticleSystem InstantiateParticle(ParticleSystem particlePrefab, Transform parent) {
            GameObject particleObject = Object.Instantiate(particlePrefab.gameObject);
            ParticleSystem particle = particleObject.GetComponent<ParticleSystem>();
            particle.transform.parent = parent;
            particle.transform.localPosition = Vector3.zero;
            particle.transform.localEulerAngles = Vector3.zero;
            return particle;
        }

        //Select a random point inside a 2D line
        public static Vector2 GetRandomPointFromLine(Vector2 start, Vector2 end) {
            // X and y take the same random share of the segment, so a vertical segment (start.x
            // equal to end.x) works too.
            float share = Random.Range(0f, 1f);
            float randomX = start.x + (end.x - start.x) * share;
            float newY = start.y + (end.y - start.y) * share;
            return new Vector2(randomX, newY);
        }

        public static Vector2 GetRandomPointFromEdgeCollider2d(EdgeCollider2D edgeCollider2D) {
            var edgeColliderPoints = edgeCollider2D.points;

            // The integer Random.Range excludes its upper bound, so the index stays in 0..Length-2
            // and index + 1 is valid. The collider needs at least two points.
            int randomEdgeColliderLine = Random.Range(0, edgeColliderPoints.Length - 1);
            Vector2 pointInLocalContext = GetRandomPointFromLine(edgeColliderPoints[randomEdgeColliderLine], edgeColliderPoints[randomEdgeColliderLine + 1]);
            return edgeCollider2D.transform.TransformPoint(pointInLocalContext);
        }

        //Taking a start and end position create 3 positions, with the middle position a certain height from the other two. used for arching motions
        public static Vector3[] Get3PointPathFrom2Point(Vector3 start, Vector3 end, float middleHeight) {
            Vector3[] threePointPath = new Vector3[3];
            threePointPath[0] = start;

            // Apex above the midpoint. For example, start (0,0), end (4,2) and height 1 give
            // (2,2). Z is always set to 0.
            float topY = middleHeight + start.y + (end.y - start.y) / 2;
            float middleX = start.x + (end.x - start.x) / 2;

            threePointPath[1] = new Vector3(middleX, topY, 0);
            threePointPath[2] = end;

            return threePointPath;
        }

        //Extract a portion of an arry
        public static T[] SubArray<T>(T[] data, int index, int length) {
            T[] result = new T[length];
            // Array.Copy throws if index + length runs past the end of data.
            System.Array.Copy(data, index, result, 0, length);
            return result;
        }

        //Randomize the order of an array
        public static void RandomArray<T>(T[] ar) {
            // In-place Fisher–Yates shuffle. r stays in i..Length-1 because the upper bound is
            // exclusive.
            for (int i = 0; i < ar.Length; i++) {
                T tmp = ar[i];
                int r = Random.Range(i, ar.Length);
                ar[i] = ar[r];
                ar[r] = tmp;
            }
        }

        /// <summary>
        /// Checks every path in world space and keeps the nearest result. With no paths it returns
        /// Vector2.zero.
        /// </summary>
        public static Vector2 FindClosestToPolygonCollider2d(PolygonCollider2D poly, Vector2 point) {
            var pathCount = poly.pathCount;
            var closestPoint = Vector2.zero;
            float distance = float.MaxValue;
            for (int i = 0; i < pathCount; i++) {
                var path = poly.GetPath(i);
                var worldPath = new Vector2[path.Length];
                for (int x = 0; x < worldPath.Length; x++) {
                    worldPath[x] = poly.transform.TransformPoint(path[x]);
                }

                if (i == 0) {
                    closestPoint = ClosestPointToPolygon(worldPath, point);
                    if (pathCount > 1) {
                        distance = Vector2.Distance(closestPoint, point);
                    }
                }
                else {
                    var partialClosestPoint = ClosestPointToPolygon(worldPath, point);
                    var partialDistance = Vector2.Distance(partialClosestPoint, point);
                    if (partialDistance < distance) {
                        closestPoint = partialClosestPoint;
                        distance = partialDistance;
                    }
                }
            }
            return closestPoint;
        }

        public static Vector2 FindClosestToEdgeCollider2d(EdgeCollider2D edge, Vector2 point) {
            // Edge points form an open chain, so the last-to-first segment is skipped through
            // isEdge.
            var edgePath = new Vector2[edge.points.Length];
            for (int x = 0; x < edgePath.Length; x++) {
                edgePath[x] = edge.transform.TransformPoint(edge.points[x]);
            }
            return ClosestPointToPolygon(edgePath, point, true);
        }

        //https://stackoverflow.com/questions/1073336/circle-line-segment-collision-detection-algorithm
        public static Vector2 ClosestPointToPolygon(Vector2[] polygonPoints, Vector2 point, bool isEdge = false) {
            // Squared distances are compared to skip the square root. An empty array returns
            // Vector2.zero.
            Vector2 pointOnLine = Vector2.zero;
            float distance = float.MaxValue;

            // For each segment...
            for (int index = 0; index < polygonPoints.Length; index++) {
                // Get the segment's ends.
                Vector2 point1 = polygonPoints[index];
                Vector2 point2;
                if (index == polygonPoints.Length - 1) {
                    if (isEdge) {
                        break;
                    }
                    point2 = polygonPoints[0];
                } else {
                    point2 = polygonPoints[index +1];
                }
                // Find the closest point on the segment.
                Vector2 closest = ClosestPointOnSegment(point, point1, point2);
                float sqDist = (closest - point).sqrMagnitude;
                if (sqDist < distance) {
                    distance = sqDist;
                    pointOnLine = closest;
                }
            }
            return pointOnLine;
        }

        /// <summary>
        /// Returns the closest point on the segment. dot &lt;= 0 means before
        /// point1 and dot &gt;= l2 means past point2. For segment (0,0)-(4,0) and point (1,3): dot
        /// 4, l2 16, proj 0.25, giving (1,0). A zero-length segment returns point1 before any
        /// division.
        /// </summary>
        public static Vector2 ClosestPointOnSegment(Vector2 point, Vector2 point1, Vector2 point2) {
            float dot = (point2.x - point1.x) * (point.x - point1.x) + (point2.y - point1.y) * (point.y - point1.y);
            if (dot <= 0) {
                return point1;
            }
            float l2 = (point2.x - point1.x) * (point2.x - point1.x) + (point2.y - point1.y) * (point2.y - point1.y);
            if (dot >= l2) {
                return point2;
            }
            float proj = dot / l2;
            float xPos = point1.x + (point2.x - point1.x) * proj;
            float yPos = point1.y + (point2.y - point1.y) * proj;
            return new Vector2(xPos, yPos);
        }
    }
}
