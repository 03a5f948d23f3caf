using System.Collections;
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Plays and stops an effect made of the particle systems and frame animations under this
    /// object, for a time or until stopped, and tints its sprite and vector renderers.
    /// </summary>
    public class EffectController : MonoBehaviour
    {
        /// <summary>
        /// Seconds that Play() lasts; zero or less plays until Stop.
        /// </summary>
        [SerializeField] private float duration;

        private ParticleSystem[] particles;
        private StreetSVGAnimator[] animators;

        /// <summary>
        /// Time.time at which a timed play stops; negative while none is due.
        /// </summary>
        private float stopTime = -1f;

        private IEnumerator delayedPlay;

        /// <summary>
        /// Plays for the duration; playing again restarts the time.
        /// </summary>
        public void Play()
        {
            FindParts();
            foreach (ParticleSystem particle in particles) {
                if (particle != null) {
                    particle.Play();
                }
            }
            foreach (StreetSVGAnimator animator in animators) {
                if (animator != null && !animator.isPlaying) {
                    animator.Restart();
                }
            }
            stopTime = duration > 0f ? Time.time + duration : -1f;
        }

        /// <summary>
        /// Plays as Play() does after that many seconds; a Stop before then cancels it.
        /// </summary>
        public void Play(float delay)
        {
            this.StopIEnumerator(delayedPlay);
            delayedPlay = this.Invoke(Play, delay);
        }

        /// <summary>
        /// Tints the effect's renderers with the color, then plays it as Play() does.
        /// </summary>
        public void Play(Color color)
        {
            foreach (SpriteRenderer sprite in GetComponentsInChildren<SpriteRenderer>(true)) {
                sprite.color = color;
            }
            foreach (SVGRenderer svg in GetComponentsInChildren<SVGRenderer>(true)) {
                svg.color = color;
            }
            Play();
        }

        public void Stop()
        {
            FindParts();
            this.StopIEnumerator(delayedPlay);
            stopTime = -1f;
            foreach (ParticleSystem particle in particles) {
                if (particle != null) {
                    particle.Stop();
                }
            }
            foreach (StreetSVGAnimator animator in animators) {
                if (animator != null) {
                    animator.Stop();
                }
            }
        }

        private void Update()
        {
            if (stopTime >= 0f && Time.time >= stopTime) {
                Stop();
            }
        }

        /// <summary>
        /// The parts are looked up once, inactive ones included.
        /// </summary>
        private void FindParts()
        {
            if (particles == null) {
                particles = GetComponentsInChildren<ParticleSystem>(true);
                animators = GetComponentsInChildren<StreetSVGAnimator>(true);
            }
        }
    }
}
