// Stand-in for UnityEngine.Video.VideoPlayer: any movie "plays" for 2 s of game time, then raises loopPointReached.
using System.Collections.Generic;

namespace UnityEngine.Video
{
    public sealed class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        private const float MovieLength = 2f;

        [SerializeField] private string m_Url = "";
        [SerializeField] private bool m_PlayOnAwake;
        private readonly Dictionary<ushort, float> volumes = new Dictionary<ushort, float>();
        [System.NonSerialized] private bool playing;
        [System.NonSerialized] private float elapsed;

        public event EventHandler loopPointReached;

        public string url
        {
            get { return m_Url; }
            set { m_Url = value; }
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
            if (playing)
            {
                return;
            }
            playing = true;
            elapsed = 0f;
            Engine.Print("[video] play " + m_Url);
        }

        public void Stop()
        {
            playing = false;
            elapsed = 0f;
        }

        public void SetDirectAudioVolume(ushort trackIndex, float volume)
        {
            volumes[trackIndex] = Mathf.Clamp(volume, 0f, 1f);
        }

        public float GetDirectAudioVolume(ushort trackIndex)
        {
            float volume;
            return volumes.TryGetValue(trackIndex, out volume) ? volume : 1f;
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
            if (!playing)
            {
                return;
            }
            elapsed += Time.deltaTime;
            if (elapsed >= MovieLength)
            {
                playing = false;
                elapsed = 0f;
                if (loopPointReached != null)
                {
                    loopPointReached(this);
                }
            }
        }

        internal override string DumpInfo()
        {
            return m_Url + (playing ? " playing" : " stopped");
        }
    }
}
