using UnityEngine;

namespace SelbeRio.Visual
{
    /// <summary>
    /// Once none of its particle systems is alive, says so and removes its object.
    /// </summary>
    public class ParticleSystemCleaner : ParticleSystemEvent
    {
        private void Update()
        {
            foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>(true))
            {
                if (system.IsAlive())
                {
                    return;
                }
            }
            dispatchParticleSystemDone();
            Destroy(gameObject);
        }
    }
}
