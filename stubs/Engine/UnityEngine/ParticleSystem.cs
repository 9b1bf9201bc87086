// Stand-in for UnityEngine.ParticleSystem: plays on awake and is alive for `duration` seconds of game time.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        [SerializeField] private float m_Duration = 1f;
        [SerializeField] private bool m_PlayOnAwake = true;
        [System.NonSerialized] private bool playing;
        [System.NonSerialized] private float elapsed;

        public float duration
        {
            get { return m_Duration; }
            set { m_Duration = value; }
        }

        public bool playOnAwake
        {
            get { return m_PlayOnAwake; }
            set { m_PlayOnAwake = value; }
        }

        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            playing = true;
            elapsed = 0f;
        }

        public void Stop()
        {
            playing = false;
        }

        public bool IsAlive(bool withChildren = true)
        {
            if (playing || !withChildren)
            {
                return playing;
            }
            foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>())
            {
                if (child.playing)
                {
                    return true;
                }
            }
            return false;
        }

        private void Awake()
        {
            if (m_PlayOnAwake)
            {
                Play();
            }
        }

        private void Update()
        {
            if (playing)
            {
                elapsed += Time.deltaTime;
                playing = elapsed < m_Duration;
            }
        }

        internal override string DumpInfo()
        {
            return playing ? "alive" : "done";
        }
    }
}
