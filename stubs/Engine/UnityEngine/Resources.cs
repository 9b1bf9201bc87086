// Stand-in for UnityEngine.Resources: Load<T> from Resources/ beside the program (.json/.txt text, .wav clips).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        /// <summary>
        /// Unity loads assets built into the player. Here, files beside the program are tried as
        /// .json, then .txt, then .wav, and the first match of a suitable type wins.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            string stem = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            foreach (string ext in new[] { ".json", ".txt", ".wav" })
            {
                string file = stem + ext;
                Type type = ext == ".wav" ? typeof(AudioClip) : typeof(TextAsset);
                if (!File.Exists(file) || !typeof(T).IsAssignableFrom(type))
                {
                    continue;
                }
                if (!loaded.TryGetValue(file, out Object asset))
                {
                    asset = ext == ".wav" ? LoadWav(file) : new TextAsset(File.ReadAllText(file));
                    asset.name = Path.GetFileNameWithoutExtension(file);
                    loaded[file] = asset;
                }
                return asset as T;
            }
            return null;
        }

        /// <summary>
        /// Only the headers are read, so the clip gets a length, channels and frequency but no
        /// sample data, unlike a clip imported by Unity.
        /// </summary>
        private static AudioClip LoadWav(string file)
        {
            byte[] b = File.ReadAllBytes(file);
            int channels = 1, frequency = 44100, bits = 16, dataSize = 0;
            int p = 12;
            while (p + 8 <= b.Length)
            {
                string id = Encoding.ASCII.GetString(b, p, 4);
                int size = BitConverter.ToInt32(b, p + 4);
                if (id == "fmt " && p + 24 <= b.Length)
                {
                    channels = BitConverter.ToInt16(b, p + 10);
                    frequency = BitConverter.ToInt32(b, p + 12);
                    bits = BitConverter.ToInt16(b, p + 22);
                }
                else if (id == "data")
                {
                    dataSize = size < 0 || size > b.Length - p - 8 ? b.Length - p - 8 : size;
                    break;
                }
                if (size < 0)
                {
                    break;
                }
                p += 8 + size + (size & 1);
            }
            int frame = Math.Max(1, channels * bits / 8);
            return AudioClip.Create(Path.GetFileNameWithoutExtension(file), dataSize / frame, channels, frequency, false);
        }
    }
}
