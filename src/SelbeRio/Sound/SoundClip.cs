using UnityEngine;

namespace SelbeRio.Sound
{
    /// <summary>
    /// A clip added to a layer of a SoundManager.
    /// </summary>
    public class SoundClip
    {
        internal readonly AudioClip clip;
        internal readonly SoundLayer layer;
        private readonly SoundManager manager;

        internal SoundClip(AudioClip clip, SoundLayer layer, SoundManager manager)
        {
            this.clip = clip;
            this.layer = layer;
            this.manager = manager;
        }

        public AudibleSound Play()
        {
            return manager.Play(this);
        }
    }
}
