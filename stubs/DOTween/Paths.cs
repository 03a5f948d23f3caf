// Replacement for the DOTween library (DG.Tweening): paths (DOPath, DOTweenPath's waypoints) and the punch and shake offsets.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening {
    /// <summary>The waypoints (wps) of a path set up in the scene; other scripts read them.</summary>
    public class DOTweenPath : MonoBehaviour {
        public List<Vector3> wps = new List<Vector3>();
    }

    /// <summary>A path from a start through waypoints, walked at constant speed: Evaluate(0) is the start, Evaluate(1) the last waypoint.</summary>
    internal sealed class Path {
        private readonly List<Vector3> points = new List<Vector3>();
        private readonly bool curved;
        // Samples along the path: the curve parameter (segment + fraction) and the length up to it.
        private readonly List<float> parameters = new List<float>();
        private readonly List<float> lengths = new List<float>();

        internal Path(Vector3 start, Vector3[] waypoints, PathType type, int resolution) {
            points.Add(start);
            foreach (Vector3 w in waypoints) {
                if ((w - points[points.Count - 1]).sqrMagnitude > 1e-10f) points.Add(w);
            }
            curved = type == PathType.CatmullRom && points.Count > 2;
            int steps = curved ? Math.Max(resolution, 1) : 1;
            parameters.Add(0);
            lengths.Add(0);
            Vector3 previous = start;
            float total = 0;
            for (int segment = 0; segment < points.Count - 1; segment++) {
                for (int j = 1; j <= steps; j++) {
                    float u = (float)j / steps;
                    Vector3 p = Point(segment, u);
                    total += (p - previous).magnitude;
                    parameters.Add(segment + u);
                    lengths.Add(total);
                    previous = p;
                }
            }
        }

        /// <summary>The point at fraction k of the length; beyond 1 (an overshooting ease) it goes on from the end, shifted.</summary>
        internal Vector3 Evaluate(float k) {
            int last = points.Count - 1;
            if (last == 0) return points[0];
            k = Math.Max(k, 0);
            float whole = MathF.Floor(k);
            Vector3 shift = (points[last] - points[0]) * whole;
            float distance = (k - whole) * lengths[lengths.Count - 1];
            int i = lengths.BinarySearch(distance);
            if (i < 0) i = ~i - 1;
            i = Math.Min(Math.Max(i, 0), lengths.Count - 2);
            float span = lengths[i + 1] - lengths[i];
            float u = span > 0 ? Mathf.Clamp01((distance - lengths[i]) / span) : 0;
            float parameter = parameters[i] + (parameters[i + 1] - parameters[i]) * u;
            int segment = Math.Min((int)parameter, last - 1);
            return Point(segment, parameter - segment) + shift;
        }

        /// <summary>Point at fraction u of a segment: a straight line, or Catmull-Rom with the end points doubled.</summary>
        private Vector3 Point(int segment, float u) {
            Vector3 p1 = points[segment], p2 = points[segment + 1];
            if (!curved) return Vector3.LerpUnclamped(p1, p2, u);
            Vector3 p0 = segment > 0 ? points[segment - 1] : p1;
            Vector3 p3 = segment + 2 < points.Count ? points[segment + 2] : p2;
            float u2 = u * u, u3 = u2 * u;
            return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u2 + (3f * p1 - p0 - 3f * p2 + p3) * u3);
        }
    }

    /// <summary>Punch and shake: offsets from the start value at evenly spaced times, zero at both ends.</summary>
    internal static class Wobbles {
        private static int Steps(int vibrato, float duration) => Math.Max(2, (int)MathF.Round(vibrato * duration));

        /// <summary>Out to the punch, then back and forth (the far side scaled by elasticity), weaker each time.</summary>
        internal static Vector3[] Punch(Vector3 punch, float duration, int vibrato, float elasticity) {
            int n = Steps(vibrato, duration);
            Vector3[] points = new Vector3[n + 1];
            for (int i = 1; i < n; i++) {
                float strength = (float)(n - i + 1) / n;
                points[i] = punch * (i % 2 == 1 ? strength : -strength * Mathf.Clamp01(elasticity));
            }
            return points;
        }

        /// <summary>Random directions, each turned about half a turn from the last give or take randomness
        /// degrees, scaled by the strength per axis and fading out if asked.</summary>
        internal static Vector3[] Shake(Vector3 strength, float duration, int vibrato, float randomness, bool fadeOut) {
            int n = Steps(vibrato, duration);
            Vector3[] points = new Vector3[n + 1];
            float spread = Mathf.Clamp(randomness, 0, 180);
            float angle = UnityEngine.Random.Range(0f, 360f);
            for (int i = 1; i < n; i++) {
                if (i > 1) angle += 180f + UnityEngine.Random.Range(-spread, spread);
                float fade = fadeOut ? 1f - (float)(i - 1) / (n - 1) : 1f;
                float radians = angle * Mathf.Deg2Rad;
                float depth = strength.z != 0 ? UnityEngine.Random.Range(-1f, 1f) : 0;
                points[i] = new Vector3(MathF.Cos(radians) * strength.x, MathF.Sin(radians) * strength.y, depth * strength.z) * fade;
            }
            return points;
        }

        /// <summary>The offset at fraction k (its fractional part), eased in and out between the points.</summary>
        internal static Vector3 Offset(Vector3[] points, float k) {
            k -= MathF.Floor(k);
            int n = points.Length - 1;
            float s = k * n;
            int i = Math.Min((int)s, n - 1);
            float u = s - i;
            u = (1f - MathF.Cos(u * MathF.PI)) * 0.5f;
            return Vector3.LerpUnclamped(points[i], points[i + 1], u);
        }
    }
}
