using System.Collections.Generic;
using UnityEngine;
using SelbeRio.Data;

namespace SelbeRio.Sound
{
    /// <summary>
    /// Plays clips on named layers (BACKGROUND, SFX, VOICE), one AudioSource per playing sound on its
    /// own DontDestroyOnLoad object.
    /// </summary>
    public class SoundManager : MonoBehaviour
    {
        private static SoundManager instance;

        private readonly List<SoundLayer> layers = new List<SoundLayer>();

        public static SoundManager getInstance()
        {
            if (instance == null)
            {
                GameObject go = new GameObject("SoundManager");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<SoundManager>();
                ISettings settings = SettingsFactory.Settings;
                instance.layers.Add(new SoundLayer("BACKGROUND", settings.backgroundVolume));
                instance.layers.Add(new SoundLayer("SFX", settings.sfxVolume));
                instance.layers.Add(new SoundLayer("VOICE", settings.voiceVolume));
            }
            return instance;
        }

        /// <summary>
        /// Stops and removes the current manager; the next getInstance makes a fresh one.
        /// </summary>
        public static void reset()
        {
            if (instance != null)
            {
                instance.StopAll();
                Destroy(instance.gameObject);
            }
            instance = null;
        }

        public SoundClip addSound(AudioClip clip, string layer = "SFX")
        {
            return getLayerByName(layer).addSound(clip, this);
        }

        public void addSounds(AudioClip[] clips, string layerName)
        {
            addSounds(clips, getLayerByName(layerName));
        }

        public void addSounds(AudioClip[] clips, SoundLayer layer)
        {
            foreach (AudioClip clip in clips)
            {
                layer.addSound(clip, this);
            }
        }

        public SoundLayer getLayerByName(string name)
        {
            return layers.Find(layer => layer.name == name);
        }

        public AudibleSound Play(SoundClip sound)
        {
            AudioSource source = gameObject.AddComponent<AudioSource>();
            source.clip = sound.clip;
            source.volume = sound.layer.Volume;
            AudibleSound audible = new AudibleSound(source);
            sound.layer.sounds.Add(audible);
            source.Play();
            return audible;
        }

        public void StopAll()
        {
            foreach (SoundLayer layer in layers)
            {
                foreach (AudibleSound sound in layer.sounds)
                {
                    sound.Stop();
                }
            }
        }

        /// <summary>
        /// Drops the sources of the sounds that have finished or were stopped.
        /// </summary>
        public void CleanUp()
        {
            foreach (SoundLayer layer in layers)
            {
                foreach (AudibleSound sound in layer.sounds.FindAll(s => s.Finished))
                {
                    Destroy(sound.source);
                    layer.sounds.Remove(sound);
                }
            }
        }

        /// <summary>
        /// Raises SoundComplete for the sounds that ended by themselves, after the frame's Updates so that
        /// objects a handler destroys are gone before the mouse is read again.
        /// </summary>
        private void LateUpdate()
        {
            foreach (SoundLayer layer in layers.ToArray())
            {
                foreach (AudibleSound sound in layer.sounds.ToArray())
                {
                    sound.Poll();
                }
            }
        }
    }
}
