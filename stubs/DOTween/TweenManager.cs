// Replacement for the DOTween library (DG.Tweening): the DOTween entry points and the hidden driver that updates tweens each frame.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening {
    public static class DOTween {
        public static Sequence Sequence() => new Sequence();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            new Tweener(null, duration, () => {
                float start = getter();
                return k => setter(start + (endValue - start) * k);
            });

        /// <summary>A virtual tween: calls the setter with values from startValue to endValue.</summary>
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration) =>
            new Tweener(null, duration, () => k => setter(startValue + (endValue - startValue) * k));

        /// <summary>Tweens only the alpha of the color that the getter gives.</summary>
        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration) =>
            new Tweener(null, duration, () => {
                float start = getter().a;
                return k => {
                    Color c = getter();
                    c.a = start + (endValue - start) * k;
                    setter(c);
                };
            });
    }

    /// <summary>
    /// The live tweens and the driver object that updates them once a frame. The driver is made
    /// when a tween is made and there is none; when it is found destroyed (as an engine reset
    /// destroys it), the tweens of that session are dropped.
    /// </summary>
    internal static class TweenManager {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static DOTweenComponent driver;

        private static bool DriverLost => driver == null;

        internal static void Add(Tween t) {
            if (DriverLost) {
                DropAll();
                GameObject go = new GameObject("[DOTween]");
                driver = go.AddComponent<DOTweenComponent>();
                UnityEngine.Object.DontDestroyOnLoad(go);
            }
            tweens.Add(t);
        }

        internal static void DropAll() {
            foreach (Tween t in tweens) t.Stop();
            tweens.Clear();
            driver = null;
        }

        internal static void DriverDestroyed(DOTweenComponent component) {
            if (ReferenceEquals(component, driver)) DropAll();
        }

        internal static void Update(DOTweenComponent component, float deltaTime) {
            if (!ReferenceEquals(component, driver)) return;
            foreach (Tween t in tweens.ToArray()) {
                if (!t.active || t.parent != null) continue;
                if (t.TargetDestroyed) {
                    t.Stop();
                    continue;
                }
                t.Update(deltaTime);
                if (t.failed) t.Stop();
            }
            tweens.RemoveAll(t => !t.active || t.parent != null);
        }

        /// <summary>The live tweens (not nested in a sequence) with the given target.</summary>
        internal static List<Tween> WithTarget(object target) {
            if (DriverLost) DropAll();
            return tweens.Where(t => t.active && t.parent == null && ReferenceEquals(t.target, target)).ToList();
        }

        /// <summary>Runs a callback; an exception in it is logged and doesn't stop the other tweens (safe mode).</summary>
        internal static void Fire(TweenCallback callback) {
            if (callback == null) return;
            try {
                callback();
            } catch (Exception e) {
                Debug.LogException(e);
            }
        }
    }
}

namespace DG.Tweening.Core {
    /// <summary>The hidden behaviour on "[DOTween]" (kept across scene loads) that drives the tweens.</summary>
    internal sealed class DOTweenComponent : MonoBehaviour {
        private void Update() => TweenManager.Update(this, Time.deltaTime);

        private void OnDestroy() => TweenManager.DriverDestroyed(this);
    }
}
