// Stand-in for UnityEngine.Material: shader, colour, texture offset and named float properties.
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
            color = Color.white;
            name = shader != null ? shader.name : "";
        }

        public Material(Material source)
        {
            shader = source.shader;
            color = source.color;
            mainTextureOffset = source.mainTextureOffset;
            floats = new Dictionary<string, float>(source.floats);
            name = source.name;
        }

        public Shader shader { get; set; }

        public Color color { get; set; }

        public Vector2 mainTextureOffset { get; set; }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public float GetFloat(string name)
        {
            float value;
            return floats.TryGetValue(name, out value) ? value : 0f;
        }

        public bool HasProperty(string name)
        {
            return floats.ContainsKey(name) || name == "_Color" || name == "_MainTex";
        }

        internal string FloatsInfo()
        {
            return string.Join(" ", floats.OrderBy(p => p.Key, System.StringComparer.Ordinal).Select(p => p.Key + "=" + Num(p.Value)));
        }

        internal static string Num(float value)
        {
            return value.ToString("0.00", CultureInfo.InvariantCulture);
        }

        internal static string Rgba(Color c)
        {
            return "(" + Num(c.r) + "," + Num(c.g) + "," + Num(c.b) + "," + Num(c.a) + ")";
        }
    }
}
