using UnityEngine;

namespace com.telrania.zonk.king.view.common.components
{
    /// <summary>
    /// Plays its particle effects from the start by reactivating their objects.
    /// </summary>
    public class ParticleSystemController : MonoBehaviour
    {
        [SerializeField] private GameObject[] _particles;

        public void EmitParticles()
        {
            foreach (var particles in _particles)
            {
                particles.SetActive(false);
                particles.SetActive(true);
            }
        }
    }
}
