/*
 * Keeps the clips registered on one layer and the sounds currently playing from them.
 * SoundManager.Play adds each new AudibleSound to sounds and starts it at this layer's Volume.
 * SoundManager.CleanUp removes the sounds that have finished.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SelbeRio.Sound
{
    /// <summary>
    /// A named group of clips sharing one volume.
    /// </summary>
    public class SoundLayer
    {
        public readonly string name;
        private float volume;
        private readonly List<SoundClip> clips = new List<SoundClip>();
        internal readonly List<AudibleSound> sounds = new List<AudibleSound>();

        internal SoundLayer(string name, float volume)
        {
            this.name = name;
            this.volume = volume;
        }

        /// <summary>
        /// Setting it also changes the sounds of this layer that are playing.
        /// </summary>
        public float Volume
        {
            get { return volume; }
            set
            {
                volume = value;
                foreach (AudibleSound sound in sounds)
                {
                    // Only sounds still in the list are updated. New ones pick up the volume in
                    // SoundManager.Play.
                    sound.setVolume(value);
                }
            }
        }

        public SoundClip getSoundByName(string name)
        {
            // Returns the first clip whose name matches, or null if none does. With two clips of
            // the same name, the later one can't be reached this way.
            return clips.Find(sound => sound.clip.name == name);
        }

        internal SoundClip addSound(AudioClip clip, SoundManager manager)
        {
            SoundClip sound = new SoundClip(clip, this, manager);
            // Duplicates are not checked.
            clips.Add(sound);
            return sound;
        }
    }
}
