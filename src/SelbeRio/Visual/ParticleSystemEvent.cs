/*
 * Base for components that announce the end of a particle effect. Subclasses call
 * dispatchParticleSystemDone, which raises ParticleSystemDone with this component only if a
 * handler is subscribed.
 */
using UnityEngine;

namespace SelbeRio.Visual
{
    public class ParticleSystemEvent : MonoBehaviour
    {
        public delegate void ParticlySystemDoneDelegate(ParticleSystemEvent target);

        public event ParticlySystemDoneDelegate ParticleSystemDone;

        protected void dispatchParticleSystemDone()
        {
            if (ParticleSystemDone != null)
            {
                ParticleSystemDone(this);
            }
        }
    }
}
