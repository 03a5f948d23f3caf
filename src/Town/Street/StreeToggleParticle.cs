using UnityEngine;

namespace DRATEREX.Town.Street
{
    /// <summary>
    /// Particle systems under this object that each Toggle switches on or off together. They
    /// start in the serialized state.
    /// </summary>
    public class StreeToggleParticle : MonoBehaviour
    {
        [SerializeField] private bool on;

        private ParticleSystem[] particles;

        public void Toggle()
        {
            on = !on;
            Apply();
        }

        private void Awake()
        {
            Apply();
        }

        private void Apply()
        {
            if (particles == null) {
                particles = GetComponentsInChildren<ParticleSystem>(true);
            }
            foreach (ParticleSystem particle in particles) {
                if (on) {
                    particle.Play();
                } else {
                    particle.Stop();
                }
            }
        }
    }
}
