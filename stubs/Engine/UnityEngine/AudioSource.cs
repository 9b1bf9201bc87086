// Stand-in for UnityEngine.AudioSource: "plays" its clip for clip.length of game time and prints play/stop lines.
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        private float m_Volume = 1f;
        [System.NonSerialized] private bool playing;
        [System.NonSerialized] private float playTime;

        public AudioClip clip { get; set; }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp(value, 0f, 1f); }
        }

        public bool loop { get; set; }

        public bool isPlaying => playing;

        public float time
        {
            get { return playTime; }
            set { playTime = value; }
        }

        public void Play()
        {
            // Returns silently; Unity logs a warning when Play is called on a disabled source or
            // one whose GameObject is inactive.
            if (clip == null || !enabled || !gameObject.activeInHierarchy)
            {
                return;
            }
            playing = true;
            playTime = 0f;
            Engine.Print("[audio] play \"" + clip.name + "\" (" + Material.Num(m_Volume) + ")");
        }

        public void Stop()
        {
            if (playing)
            {
                playing = false;
                playTime = 0f;
                Engine.Print("[audio] stop \"" + (clip != null ? clip.name : "") + "\"");
            }
        }

        private void Update()
        {
            if (!playing)
            {
                return;
            }
            playTime += Time.deltaTime;
            float length = clip != null ? clip.length : 0f;
            if (playTime < length)
            {
                return;
            }
            if (loop && length > 0f)
            {
                playTime %= length;
            }
            else if (!loop)
            {
                playing = false;
                playTime = 0f;
            }
        }

        private void OnDisable()
        {
            playing = false;
        }

        internal override string DumpInfo()
        {
            return "clip=" + (clip != null ? "\"" + clip.name + "\"" : "none") + (playing ? " playing" : " stopped");
        }
    }
}
