// Stand-in for UnityEngine.AudioSource: "plays" its clip for clip.length of game time and prints play/stop lines.
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private bool m_Loop;
        [System.NonSerialized] private bool playing;
        [System.NonSerialized] private float playTime;

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp(value, 0f, 1f); }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        public bool isPlaying
        {
            get { return playing; }
        }

        public float time
        {
            get { return playTime; }
            set { playTime = value; }
        }

        public void Play()
        {
            if (m_Clip == null || !enabled || !gameObject.activeInHierarchy)
            {
                return;
            }
            playing = true;
            time = 0f;
            Engine.Print("[audio] play \"" + m_Clip.name + "\" (" + Material.Num(m_Volume) + ")");
        }

        public void Stop()
        {
            if (playing)
            {
                playing = false;
                time = 0f;
                Engine.Print("[audio] stop \"" + (m_Clip != null ? m_Clip.name : "") + "\"");
            }
        }

        private void Update()
        {
            if (!playing)
            {
                return;
            }
            time += Time.deltaTime;
            float length = m_Clip != null ? m_Clip.length : 0f;
            if (time < length)
            {
                return;
            }
            if (m_Loop && length > 0f)
            {
                time %= length;
            }
            else if (!m_Loop)
            {
                playing = false;
                time = 0f;
            }
        }

        private void OnDisable()
        {
            playing = false;
        }

        internal override string DumpInfo()
        {
            return "clip=" + (m_Clip != null ? "\"" + m_Clip.name + "\"" : "none") + (playing ? " playing" : " stopped");
        }
    }
}
