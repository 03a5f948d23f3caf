// Replacement for the DOTween library (DG.Tweening): the DO... shortcuts on transforms and renderers, and the target-wide controls.
using System;
using UnityEngine;

namespace DG.Tweening {
    public static class ShortcutExtensions {
        private const int X = 1, Y = 2, Z = 4, All = 7;

        #region Move and scale

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) => Move(target, false, endValue, All, duration);
        public static Tweener DOMoveX(this Transform target, float endValue, float duration) => Move(target, false, new Vector3(endValue, 0, 0), X, duration);
        public static Tweener DOMoveY(this Transform target, float endValue, float duration) => Move(target, false, new Vector3(0, endValue, 0), Y, duration);
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration) => Move(target, true, endValue, All, duration);
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration) => Move(target, true, new Vector3(endValue, 0, 0), X, duration);
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration) => Move(target, true, new Vector3(0, endValue, 0), Y, duration);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            Axes(target, () => target.localScale, v => target.localScale = v, endValue, All, duration);
        public static Tweener DOScale(this Transform target, float endValue, float duration) => target.DOScale(Vector3.one * endValue, duration);
        public static Tweener DOScaleY(this Transform target, float endValue, float duration) =>
            Axes(target, () => target.localScale, v => target.localScale = v, new Vector3(0, endValue, 0), Y, duration);

        private static Tweener Move(Transform target, bool local, Vector3 endValue, int axes, float duration) => local
            ? Axes(target, () => target.localPosition, v => target.localPosition = v, endValue, axes, duration)
            : Axes(target, () => target.position, v => target.position = v, endValue, axes, duration);

        /// <summary>Tweens the given axes of a vector from its value at start to endValue; the other axes keep their current value.</summary>
        private static Tweener Axes(UnityEngine.Object target, Func<Vector3> get, Action<Vector3> set, Vector3 endValue, int axes, float duration) =>
            new Tweener(target, duration, () => {
                Vector3 start = get();
                return k => {
                    Vector3 v = Vector3.LerpUnclamped(start, endValue, k);
                    if (axes != All) {
                        Vector3 current = get();
                        v = new Vector3((axes & X) != 0 ? v.x : current.x, (axes & Y) != 0 ? v.y : current.y, (axes & Z) != 0 ? v.z : current.z);
                    }
                    set(v);
                };
            });

        #endregion

        #region Rotate

        /// <summary>Fast: shortest way to the rotation of the given Euler angles; LocalAxisAdd: adds the angles on the local axes.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(target, false, endValue, duration, mode);

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(target, true, endValue, duration, mode);

        private static Tweener Rotate(Transform target, bool local, Vector3 endValue, float duration, RotateMode mode) =>
            new Tweener(target, duration, () => {
                Quaternion start = local ? target.localRotation : target.rotation;
                Action<Quaternion> set = local ? (Action<Quaternion>)(q => target.localRotation = q) : q => target.rotation = q;
                switch (mode) {
                    case RotateMode.LocalAxisAdd:
                        return k => set(start * Quaternion.Euler(endValue * k));
                    default: {
                        ToAngleAxis(Quaternion.Inverse(start) * Quaternion.Euler(endValue), out float angle, out Vector3 axis);
                        return k => set(start * Quaternion.AngleAxis(angle * k, axis));
                    }
                }
            });

        /// <summary>The shortest turn (0 to 180 degrees) that the rotation makes.</summary>
        private static void ToAngleAxis(Quaternion q, out float angle, out Vector3 axis) {
            float n = MathF.Sqrt(Quaternion.Dot(q, q));
            if (n > 0) q = new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
            if (q.w < 0) q = new Quaternion(-q.x, -q.y, -q.z, -q.w);
            float w = Math.Min(q.w, 1f);
            angle = 2f * MathF.Acos(w) * Mathf.Rad2Deg;
            float s = MathF.Sqrt(1f - w * w);
            axis = s < 1e-6f ? Vector3.forward : new Vector3(q.x / s, q.y / s, q.z / s);
        }

        #endregion

        #region Punch, shake, jump and path

        /// <summary>Springs the local rotation towards the punch (Euler angles) and back, ending where it started.</summary>
        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f) =>
            Wobble(target, duration, () => Wobbles.Punch(punch, duration, vibrato, elasticity), () => {
                Quaternion start = target.localRotation;
                return o => target.localRotation = start * Quaternion.Euler(o);
            });

        /// <summary>Springs the local scale by the punch and back, ending where it started.</summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f) =>
            Wobble(target, duration, () => Wobbles.Punch(punch, duration, vibrato, elasticity), () => {
                Vector3 start = target.localScale;
                return o => target.localScale = start + o;
            });

        /// <summary>Shakes the local position on X and Y, ending where it started.</summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true) =>
            Wobble(target, duration, () => Wobbles.Shake(new Vector3(strength, strength, 0), duration, vibrato, randomness, fadeOut), () => {
                Vector3 start = target.localPosition;
                return o => {
                    Vector3 v = start + o;
                    target.localPosition = snapping ? new Vector3(MathF.Round(v.x), MathF.Round(v.y), MathF.Round(v.z)) : v;
                };
            });

        /// <summary>Shakes the local scale by up to the strength on each axis, ending where it started.</summary>
        public static Tweener DOShakeScale(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool fadeOut = true) =>
            Wobble(target, duration, () => Wobbles.Shake(strength, duration, vibrato, randomness, fadeOut), () => {
                Vector3 start = target.localScale;
                return o => target.localScale = start + o;
            });

        /// <summary>Offsets through the points (made at start), shown on what bind takes at start.</summary>
        private static Tweener Wobble(Transform target, float duration, Func<Vector3[]> points, Func<Action<Vector3>> bind) =>
            new Tweener(target, duration, () => {
                Vector3[] offsets = points();
                Action<Vector3> show = bind();
                return k => show(Wobbles.Offset(offsets, k));
            });

        /// <summary>Moves to endValue in numJumps arcs of jumpPower height (a sequence, as in DOTween).</summary>
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false) {
            int jumps = Math.Max(numJumps, 1);
            Sequence s = DOTween.Sequence();
            s.target = target;
            Tweener jump = new Tweener(target, duration, () => {
                Vector3 start = target.position;
                return k => {
                    Vector3 v = Vector3.LerpUnclamped(start, endValue, k);
                    float f = k * jumps;
                    f -= MathF.Floor(f);
                    v.y += jumpPower * 4f * f * (1f - f);
                    target.position = snapping ? new Vector3(MathF.Round(v.x), MathF.Round(v.y), MathF.Round(v.z)) : v;
                };
            }).SetEase(Ease.Linear);
            return s.Append(jump);
        }

        /// <summary>Moves at constant speed from the position at start through the waypoints to the last one.
        /// CatmullRom: a smooth curve through them (resolution samples a segment); Linear: straight lines.</summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null) {
            Vector3[] waypoints = path == null ? new Vector3[0] : (Vector3[])path.Clone();
            return new Tweener(target, duration, () => {
                Path curve = new Path(target.position, waypoints, pathType, resolution);
                return k => target.position = curve.Evaluate(k);
            });
        }

        #endregion

        #region Renderers

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration) =>
            new Tweener(target, duration, () => {
                Color start = target.color;
                return k => target.color = Color.LerpUnclamped(start, endValue, k);
            });

        #endregion

        #region Controls by target

        /// <summary>Kills the tweens with this target (completing them first with complete); returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false) => ForTarget(target, t => t.DoKill(complete));

        /// <summary>Completes the tweens with this target; their OnComplete fires only withCallbacks.</summary>
        public static int DOComplete(this Component target, bool withCallbacks = false) => ForTarget(target, t => t.DoComplete(withCallbacks));

        public static int DOPause(this Component target) => ForTarget(target, t => t.DoPause());

        public static int DOPlay(this Component target) => ForTarget(target, t => t.DoPlay());

        /// <summary>Does the action to each live tween with this target; returns how many there were.</summary>
        private static int ForTarget(Component target, Action<Tween> action) {
            var found = TweenManager.WithTarget(target);
            foreach (Tween t in found) action(t);
            return found.Count;
        }

        #endregion
    }
}
