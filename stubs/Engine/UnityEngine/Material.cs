// Stand-in for UnityEngine.Material: shader, texture offset and named float properties.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        /// <summary>
        /// This copy constructor is internal here, while Unity's Material(Material) is public.
        /// </summary>
        internal Material(Material source)
        {
            shader = source.shader;
            mainTextureOffset = source.mainTextureOffset;
            floats = new Dictionary<string, float>(source.floats);
        }

        public Shader shader { get; }

        public Vector2 mainTextureOffset { get; set; }

        public void SetFloat(string name, float value) => floats[name] = value;

        public float GetFloat(string name) => floats.TryGetValue(name, out float value) ? value : 0f;

        internal string FloatsInfo() => string.Join(" ", floats.OrderBy(p => p.Key, System.StringComparer.Ordinal).Select(p => p.Key + "=" + Num(p.Value)));

        internal static string Num(float value) => value.ToString("0.00", CultureInfo.InvariantCulture);

        internal static string Rgba(Color c) => "(" + Num(c.r) + "," + Num(c.g) + "," + Num(c.b) + "," + Num(c.a) + ")";
    }
}
