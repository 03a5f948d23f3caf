// Replacement for the DOTween library (DG.Tweening): tweens, tweeners and sequences, and how they move in time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening {
    /// <summary>
    /// A tweener or a sequence. Its timeline is an optional delay, then `loops` runs of `duration`
    /// each; `loop` and `position` say where it stands. Start values are taken when it starts
    /// (after the delay, or when its sequence reaches it).
    /// </summary>
    public abstract class Tween {
        internal object target;
        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease;
        internal AnimationCurve easeCurve;
        internal TweenCallback onComplete;
        internal TweenCallback onPlay;

        internal bool active = true;
        internal bool playing = true;
        internal bool isComplete;
        internal bool started;
        internal bool failed;
        private bool playFired;
        private float delayElapsed;
        internal int loop;
        internal float position;

        // Inside a sequence: the owner, where this starts on its timeline, whether the owner has
        // reached this start and whether it has passed this end.
        internal Sequence parent;
        internal float sequencedAt;
        internal bool entered;
        internal bool endReached;

        internal Tween(Ease defaultEase) {
            ease = defaultEase;
            TweenManager.Add(this);
        }

        internal bool TargetDestroyed => target is UnityEngine.Object o && o == null;

        /// <summary>The length of all loops (infinite loops count once: only sequences ask, where they can't be).</summary>
        internal float FullDuration => duration * Math.Max(loops, 1);

        private int LastLoop => Math.Max(loops, 1) - 1;

        /// <summary>Takes the start values.</summary>
        internal abstract void Startup();

        /// <summary>Shows eased progress.</summary>
        protected abstract void Apply(float eased, bool callbacks);

        private void Render(int l, float p, bool callbacks) {
            loop = l;
            position = p;
            float fraction = duration > 0 ? p / duration : 1f;
            if (loopType == LoopType.Yoyo && (l & 1) == 1) fraction = 1f - fraction;
            Apply(EaseFunctions.Evaluate(ease, easeCurve, fraction), callbacks);
        }

        /// <summary>Moves to the given loop and position, passing each loop's end on the way.</summary>
        internal void Goto(int l, float p, bool callbacks) {
            while (loop < l && active) {
                Render(loop, duration, callbacks);
                Render(loop + 1, 0, callbacks);
            }
            while (loop > l && active) {
                Render(loop, 0, false);
                Render(loop - 1, duration, false);
            }
            if (active) Render(l, p, callbacks);
        }

        /// <summary>Moves to the given time from the start of the first loop (used by sequences).</summary>
        internal void GotoElapsed(float time, bool callbacks) {
            if (duration <= 0) {
                Goto(LastLoop, 0, callbacks);
                return;
            }
            int l = (int)Math.Floor(time / duration);
            float p = time - l * duration;
            if (l > LastLoop) {
                l = LastLoop;
                p = duration;
            }
            Goto(Math.Max(l, 0), Math.Max(p, 0), callbacks);
        }

        internal void Begin() {
            if (started) return;
            started = true;
            Startup();
        }

        /// <summary>One frame of a tween that is not inside a sequence.</summary>
        internal void Update(float deltaTime) {
            if (!playing) return;
            if (delayElapsed < delay) {
                delayElapsed += deltaTime;
                if (delayElapsed < delay) return;
                deltaTime = delayElapsed - delay;
            }
            Begin();
            if (!playFired) {
                playFired = true;
                TweenManager.Fire(onPlay);
                if (!active || !playing) return;
            }
            bool finite = loops >= 0;
            if (duration <= 0) {
                Goto(finite ? LastLoop : loop, 0, true);
                if (finite) Finish(true);
                return;
            }
            int l = loop;
            float p = position + deltaTime;
            while (p >= duration) {
                if (finite && l >= LastLoop) {
                    p = duration;
                    break;
                }
                p -= duration;
                l++;
            }
            Goto(l, p, true);
            if (finite && l >= LastLoop && p >= duration) Finish(true);
        }

        /// <summary>At the end of the last loop: complete, OnComplete if asked, then killed (autoKill).</summary>
        private void Finish(bool callbacks) {
            if (isComplete || !active) return;
            isComplete = true;
            playing = false;
            if (callbacks) TweenManager.Fire(onComplete);
            if (isComplete && active) Stop();
        }

        internal void DoComplete(bool callbacks) {
            if (!active || parent != null || loops < 0 || isComplete) return;
            delayElapsed = delay;
            Begin();
            if (failed) return;
            Goto(LastLoop, duration, callbacks);
            Finish(callbacks);
        }

        internal void DoKill(bool complete) {
            if (!active || parent != null) return;
            if (complete) DoComplete(true);
            Stop();
        }

        internal void DoPlay() {
            if (!active || parent != null || isComplete || playing) return;
            playing = true;
            playFired = false;
        }

        internal void DoPause() {
            if (active && parent == null) playing = false;
        }

        /// <summary>Killed: no more updates or callbacks.</summary>
        internal virtual void Stop() {
            active = false;
            playing = false;
        }
    }

    /// <summary>Animates one value: the setup, run at start, takes the start values and returns how to show a progress.</summary>
    public class Tweener : Tween {
        private readonly Func<Action<float>> setup;
        private Action<float> show;

        internal Tweener(object target, float duration, Func<Action<float>> setup) : base(Ease.OutQuad) {
            this.target = target;
            this.duration = Math.Max(duration, 0);
            this.setup = setup;
        }

        internal override void Startup() {
            if (TargetDestroyed) {
                failed = true;
                return;
            }
            try {
                show = setup();
            } catch (Exception e) {
                failed = true;
                Debug.LogException(e);
            }
        }

        protected override void Apply(float eased, bool callbacks) {
            if (failed || show == null) return;
            if (TargetDestroyed) {
                failed = true;
                return;
            }
            try {
                show(eased);
            } catch (Exception e) {
                failed = true;
                Debug.LogException(e);
            }
        }
    }

    /// <summary>
    /// Tweens on one timeline. The sequence owns them: they run only as it passes over them, its
    /// ease and loops apply to the whole timeline, and a tween's OnComplete fires as it passes its end.
    /// </summary>
    public sealed class Sequence : Tween {
        private readonly List<Tween> children = new List<Tween>();
        private float lastInsert;
        private float time;

        internal Sequence() : base(Ease.Linear) { }

        internal Sequence Insert(float at, Tween t) {
            lastInsert = at;
            if (t == null || !t.active || t.parent != null || t == this || t.started) return this;
            t.parent = this;
            t.playing = false;
            t.sequencedAt = at + t.delay;
            t.delay = 0;
            if (t.loops < 0) t.loops = 1;
            int index = children.FindIndex(c => c.sequencedAt > t.sequencedAt);
            if (index < 0) children.Add(t);
            else children.Insert(index, t);
            duration = Math.Max(duration, t.sequencedAt + t.FullDuration);
            return this;
        }

        internal Sequence Append(Tween t) => Insert(duration, t);
        internal Sequence Join(Tween t) => Insert(lastInsert, t);

        internal Sequence AppendInterval(float interval) {
            lastInsert = duration;
            duration += Math.Max(interval, 0);
            return this;
        }

        internal override void Startup() { }

        protected override void Apply(float eased, bool callbacks) {
            float from = time;
            time = eased * duration;
            if (time >= from) Forward(time, callbacks);
            else Backward(time);
        }

        /// <summary>Plays the nested tweens up to `to`, in timeline order, starting those it reaches.</summary>
        private void Forward(float to, bool callbacks) {
            for (int i = 0; i < children.Count && active; i++) {
                Tween c = children[i];
                if (to < c.sequencedAt) break;
                if (!c.entered) {
                    c.entered = true;
                    c.endReached = false;
                    c.Begin();
                    if (callbacks) TweenManager.Fire(c.onPlay);
                } else if (c.endReached) {
                    continue;
                }
                float full = c.FullDuration;
                float t = Math.Min(to - c.sequencedAt, full);
                c.GotoElapsed(t, callbacks);
                if (t >= full) {
                    c.endReached = true;
                    if (callbacks) TweenManager.Fire(c.onComplete);
                }
            }
        }

        /// <summary>Rewinds the nested tweens back to `to`, last ones first, without callbacks.</summary>
        private void Backward(float to) {
            for (int i = children.Count - 1; i >= 0 && active; i--) {
                Tween c = children[i];
                float full = c.FullDuration;
                if (!c.entered || (c.endReached && to - c.sequencedAt >= full)) continue;
                float t = Math.Min(Math.Max(to - c.sequencedAt, 0), full);
                c.GotoElapsed(t, false);
                if (t < full) c.endReached = false;
                if (to <= c.sequencedAt) c.entered = false;
            }
        }

        internal override void Stop() {
            base.Stop();
            foreach (Tween c in children) c.Stop();
        }
    }
}
