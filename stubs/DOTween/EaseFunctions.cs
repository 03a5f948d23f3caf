// Replacement for the DOTween library (DG.Tweening): the ease equations (Robert Penner's) and curve eases.
using System;
using UnityEngine;

namespace DG.Tweening {
    internal static class EaseFunctions {
        private const float Pi = MathF.PI;
        private const float HalfPi = MathF.PI / 2f;
        private const float TwoPi = MathF.PI * 2f;
        /// <summary>
        /// Back and elastic eases use fixed constants here, since Evaluate takes no overshoot or
        /// period. In DOTween, SetEase can pass those values, and they change the curve.
        /// </summary>
        private const float Overshoot = 1.70158f;

        /// <summary>Eased progress for linear progress t (0 to 1); a curve, when set, wins over the ease.</summary>
        internal static float Evaluate(Ease ease, AnimationCurve curve, float t) {
            if (curve != null) {
                float end = curve.keys != null && curve.keys.Length > 0 ? curve.keys[curve.keys.Length - 1].time : 1f;
                return curve.Evaluate(t * (end > 0 ? end : 1f));
            }
            switch (ease) {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - MathF.Cos(t * HalfPi);
                case Ease.OutSine: return MathF.Sin(t * HalfPi);
                case Ease.InOutSine: return -0.5f * (MathF.Cos(Pi * t) - 1f);
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : -0.5f * ((2f * t - 1f) * (2f * t - 3f) - 1f);
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: { float u = t - 1f; return u * u * u + 1f; }
                case Ease.InOutCubic: { if (t < 0.5f) return 4f * t * t * t; float u = 2f * t - 2f; return 0.5f * (u * u * u + 2f); }
                case Ease.InQuart: return t * t * t * t;
                case Ease.OutQuart: { float u = t - 1f; return 1f - u * u * u * u; }
                case Ease.InOutQuart: { if (t < 0.5f) return 8f * t * t * t * t; float u = t - 1f; return 1f - 8f * u * u * u * u; }
                case Ease.InQuint: return t * t * t * t * t;
                case Ease.OutQuint: { float u = t - 1f; return u * u * u * u * u + 1f; }
                case Ease.InOutQuint: { if (t < 0.5f) return 16f * t * t * t * t * t; float u = t - 1f; return 1f + 16f * u * u * u * u * u; }
                case Ease.InExpo: return t <= 0 ? 0 : MathF.Pow(2f, 10f * (t - 1f));
                case Ease.OutExpo: return t >= 1 ? 1 : 1f - MathF.Pow(2f, -10f * t);
                case Ease.InOutExpo:
                    if (t <= 0) return 0;
                    if (t >= 1) return 1;
                    return t < 0.5f ? 0.5f * MathF.Pow(2f, 10f * (2f * t - 1f)) : 0.5f * (2f - MathF.Pow(2f, -10f * (2f * t - 1f)));
                case Ease.InCirc: return 1f - MathF.Sqrt(Math.Max(0, 1f - t * t));
                case Ease.OutCirc: { float u = t - 1f; return MathF.Sqrt(Math.Max(0, 1f - u * u)); }
                case Ease.InOutCirc: {
                    if (t < 0.5f) return 0.5f * (1f - MathF.Sqrt(Math.Max(0, 1f - 4f * t * t)));
                    float u = 2f * t - 2f;
                    return 0.5f * (MathF.Sqrt(Math.Max(0, 1f - u * u)) + 1f);
                }
                case Ease.InElastic: {
                    if (t <= 0 || t >= 1) return t <= 0 ? 0 : 1;
                    const float p = 0.3f, s = p / 4f;
                    return -MathF.Pow(2f, 10f * (t - 1f)) * MathF.Sin((t - 1f - s) * TwoPi / p);
                }
                case Ease.OutElastic: {
                    if (t <= 0 || t >= 1) return t <= 0 ? 0 : 1;
                    const float p = 0.3f, s = p / 4f;
                    return MathF.Pow(2f, -10f * t) * MathF.Sin((t - s) * TwoPi / p) + 1f;
                }
                case Ease.InOutElastic: {
                    if (t <= 0 || t >= 1) return t <= 0 ? 0 : 1;
                    const float p = 0.45f, s = p / 4f;
                    float u = 2f * t - 1f;
                    if (u < 0) return -0.5f * MathF.Pow(2f, 10f * u) * MathF.Sin((u - s) * TwoPi / p);
                    return 0.5f * MathF.Pow(2f, -10f * u) * MathF.Sin((u - s) * TwoPi / p) + 1f;
                }
                case Ease.InBack: return t * t * ((Overshoot + 1f) * t - Overshoot);
                case Ease.OutBack: { float u = t - 1f; return u * u * ((Overshoot + 1f) * u + Overshoot) + 1f; }
                case Ease.InOutBack: {
                    const float s = Overshoot * 1.525f;
                    float u = 2f * t;
                    if (u < 1f) return 0.5f * u * u * ((s + 1f) * u - s);
                    u -= 2f;
                    return 0.5f * (u * u * ((s + 1f) * u + s) + 2f);
                }
                case Ease.InBounce: return 1f - OutBounce(1f - t);
                case Ease.OutBounce: return OutBounce(t);
                case Ease.InOutBounce: return t < 0.5f ? 0.5f * (1f - OutBounce(1f - 2f * t)) : 0.5f * OutBounce(2f * t - 1f) + 0.5f;
                // Any ease not listed falls here. OutQuad comes out right, but DOTween's Flash,
                // InFlash, OutFlash and InOutFlash eases act as OutQuad in this stub.
                default: return -t * (t - 2f); // OutQuad, DOTween's default ease
            }
        }

        private static float OutBounce(float t) {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1f / d) return n * t * t;
            if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }
    }
}
