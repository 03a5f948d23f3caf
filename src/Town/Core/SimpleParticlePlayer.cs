using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Starts and stops the particle systems on this object and under it together.
    /// </summary>
    public class SimpleParticlePlayer : MonoBehaviour
    {
        private ParticleSystem[] particles;

        /// <summary>
        /// Systems already playing are started over, so a burst shows again.
        /// </summary>
        public void Play()
        {
            foreach (ParticleSystem particle in Particles()) {
                particle.Stop();
                particle.Play();
            }
        }

        public void Stop()
        {
            foreach (ParticleSystem particle in Particles()) {
                particle.Stop();
            }
        }

        private ParticleSystem[] Particles()
        {
            if (particles == null) {
                particles = GetComponentsInChildren<ParticleSystem>(true);
            }
            return particles;
        }
    }
}
