// Stand-in for UnityEngine.ParticleSystem: plays on awake and is alive for `duration` seconds of game time.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        [System.NonSerialized] private bool playing;
        [System.NonSerialized] private float elapsed;

        public float duration { get; set; } = 1f;

        public bool IsAlive()
        {
            foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>())
            {
                if (system.playing)
                {
                    return true;
                }
            }
            return playing;
        }

        private void Awake()
        {
            playing = true;
        }

        private void Update()
        {
            if (playing)
            {
                elapsed += Time.deltaTime;
                // Stops after one duration with no particle lifetimes; Unity stays alive while
                // particles live or it loops.
                playing = elapsed < duration;
            }
        }

        internal override string DumpInfo() => playing ? "alive" : "done";
    }
}
