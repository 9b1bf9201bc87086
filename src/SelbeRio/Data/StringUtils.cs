using UnityEngine;

namespace SelbeRio.Data
{
    public static class StringUtils
    {
        /// <summary>
        /// Writes a resolution as "1920x1080".
        /// </summary>
        public static string resolutionToString(Resolution resolution)
        {
            return resolution.width + "x" + resolution.height;
        }

        /// <summary>
        /// Reads a resolution written as "1920x1080".
        /// </summary>
        public static Resolution stringToResolution(string text)
        {
            string[] parts = text.Split('x');
            Resolution resolution = new Resolution();
            resolution.width = int.Parse(parts[0]);
            resolution.height = int.Parse(parts[1]);
            return resolution;
        }
    }
}
