// Replacement for the DOTween library (DG.Tweening): the chained settings and the controls of a tween or sequence.
using UnityEngine;

namespace DG.Tweening {
    public static class TweenSettingsExtensions {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween {
            if (t != null) {
                t.ease = ease;
                t.easeCurve = null;
            }
            return t;
        }

        /// <summary>Eases by the curve, read from its first key's time to its last.</summary>
        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween {
            if (t != null) t.easeCurve = animCurve;
            return t;
        }

        /// <summary>-1 loops forever; loop type Restart unless set.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween {
            if (t != null && !t.started && t.parent == null) t.loops = loops < 0 ? -1 : loops == 0 ? 1 : loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween {
            if (t != null && !t.started && t.parent == null) t.loopType = loopType;
            return t.SetLoops(loops);
        }

        /// <summary>Waits once before the first loop; in a sequence it moves the tween later on the timeline.</summary>
        public static T SetDelay<T>(this T t, float delay) where T : Tween {
            if (t != null && !t.started && t.parent == null) t.delay = Mathf.Max(delay, 0);
            return t;
        }

        /// <summary>Called once, at the end of the last loop.</summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween {
            if (t != null) t.onComplete = action;
            return t;
        }

        /// <summary>Called when it starts playing (after the delay) and each time it resumes from a pause.</summary>
        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween {
            if (t != null) t.onPlay = action;
            return t;
        }

        /// <summary>Adds the tween at the end of the sequence.</summary>
        public static Sequence Append(this Sequence s, Tween t) => s?.Append(t);

        /// <summary>Adds the tween at the start of the tween (or interval) added last.</summary>
        public static Sequence Join(this Sequence s, Tween t) => s?.Join(t);

        /// <summary>Adds the tween at the given time of the sequence.</summary>
        public static Sequence Insert(this Sequence s, float atPosition, Tween t) => s?.Insert(atPosition, t);

        public static Sequence AppendInterval(this Sequence s, float interval) => s?.AppendInterval(interval);
    }

    public static class TweenExtensions {
        /// <summary>Stops it for good, without callbacks; with complete it first jumps to the end and fires OnComplete.</summary>
        public static void Kill(this Tween t, bool complete = false) => t?.DoKill(complete);

        /// <summary>Jumps to the end; OnComplete (and a sequence's inner callbacks) fire only with callbacks.</summary>
        public static void Complete(this Tween t, bool withCallbacks) => t?.DoComplete(withCallbacks);

        /// <summary>False once killed (a completed tween is killed).</summary>
        public static bool IsActive(this Tween t) => t != null && t.active;

        /// <summary>False when paused, complete or killed.</summary>
        public static bool IsPlaying(this Tween t) => t != null && t.active && t.playing;
    }
}
