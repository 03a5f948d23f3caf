using System.Collections.Generic;
using DG.Tweening;
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    /// <summary>
    /// Fades a light's glow renderers and the dark renderers around it in and out. The first call
    /// shows its state at once; later ones fade over fadeDuration.
    /// </summary>
    public class LightController : MonoBehaviour
    {
        [SerializeField] private SVGRenderer[] glowRenderers;
        [SerializeField] private SVGRenderer[] darkRenderers;
        [SerializeField] private float fadeDuration = 0.3f;

        private readonly List<Tweener> fades = new List<Tweener>();
        private bool shown;

        /// <summary>
        /// The glow comes up to the value as its alpha and the dark goes away.
        /// </summary>
        public void Light(float value)
        {
            Show(value, 0f);
        }

        /// <summary>
        /// The dark comes up to the value as its alpha and the glow goes away.
        /// </summary>
        public void Dark(float value)
        {
            Show(0f, value);
        }

        private void Show(float glowAlpha, float darkAlpha)
        {
            KillFades();
            bool immediately = !shown || fadeDuration <= 0f;
            shown = true;
            FadeTo(glowRenderers, glowAlpha, immediately);
            FadeTo(darkRenderers, darkAlpha, immediately);
        }

        private void FadeTo(SVGRenderer[] renderers, float alpha, bool immediately)
        {
            if (renderers == null) {
                return;
            }
            foreach (SVGRenderer svg in renderers) {
                if (svg == null) {
                    continue;
                }
                if (immediately) {
                    Color color = svg.color;
                    color.a = alpha;
                    svg.color = color;
                } else {
                    SVGRenderer target = svg;
                    fades.Add(DOTween.ToAlpha(() => target.color, c => target.color = c, alpha, fadeDuration));
                }
            }
        }

        private void KillFades()
        {
            foreach (Tweener fade in fades) {
                fade.Kill();
            }
            fades.Clear();
        }

        private void OnDestroy()
        {
            KillFades();
        }
    }
}
