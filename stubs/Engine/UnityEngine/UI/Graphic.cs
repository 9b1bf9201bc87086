// Stand-in for UnityEngine.UI.Graphic: colour and the shared (never copied) material of a UI element.
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        private static Material s_DefaultMaterial;

        private Material m_Material;

        public Material material
        {
            get { return m_Material ?? (s_DefaultMaterial ??= new Material(Shader.Find("UI/Default"))); }
            set { m_Material = value; }
        }

        public Color color { get; set; } = Color.white;
    }
}
