// Stand-in for UnityEngine.Video.VideoPlayer: any movie "plays" for 2 s of game time, then raises loopPointReached.
namespace UnityEngine.Video
{
    public sealed class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        private const float MovieLength = 2f;

        [System.NonSerialized] private bool playing;
        [System.NonSerialized] private float elapsed;

        public event EventHandler loopPointReached;

        public string url { get; set; } = "";

        public bool isPlaying => playing;

        public void Play()
        {
            if (playing)
            {
                return;
            }
            playing = true;
            elapsed = 0f;
            Engine.Print("[video] play " + url);
        }

        public void Stop()
        {
            playing = false;
            elapsed = 0f;
        }

        /// <summary>The stand-in plays no sound, so the volume has nothing to act on.</summary>
        public void SetDirectAudioVolume(ushort trackIndex, float volume)
        {
        }

        private void Update()
        {
            if (!playing)
            {
                return;
            }
            elapsed += Time.deltaTime;
            // Any url ends after two seconds and stops playing; Unity uses the clip's length and
            // keeps playing if isLooping is set.
            if (elapsed >= MovieLength)
            {
                playing = false;
                elapsed = 0f;
                loopPointReached?.Invoke(this);
            }
        }

        internal override string DumpInfo() => url + (playing ? " playing" : " stopped");
    }
}
