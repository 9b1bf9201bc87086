/*
 * Wraps one AudioSource that SoundManager.Play creates. SoundManager's LateUpdate calls Poll every
 * frame, which raises SoundComplete once when the source stops on its own. SoundManager's CleanUp
 * destroys the sources whose Finished is true.
 */
using UnityEngine;

namespace SelbeRio.Sound
{
    /// <summary>
    /// One playing sound. SoundComplete is raised when it ends by itself, not when stopped.
    /// </summary>
    public class AudibleSound
    {
        public delegate void SoundCompleteDelegate(AudibleSound sound);

        public event SoundCompleteDelegate SoundComplete;

        internal readonly AudioSource source;
        private bool ended;

        internal AudibleSound(AudioSource source)
        {
            this.source = source;
        }

        public bool loop
        {
            get { return source.loop; }
            set { source.loop = value; }
        }

        internal bool Finished
        {
            // Also true for a destroyed source, which compares equal to null in Unity, and for any
            // source that is not playing, even before Poll has marked it ended.
            get { return ended || source == null || !source.isPlaying; }
        }

        public void Stop()
        {
            if (!ended && source != null && source.isPlaying)
            {
                source.Stop();
            }
            // Set even when the source had already stopped, so a later Poll never reports this
            // sound as complete.
            ended = true;
        }

        internal void setVolume(float volume)
        {
            if (source != null)
            {
                source.volume = volume;
            }
        }

        internal void Poll()
        {
            if (!ended && source != null && !source.isPlaying)
            {
                ended = true;
                if (SoundComplete != null)
                {
                    SoundComplete(this);
                }
            }
        }
    }
}
