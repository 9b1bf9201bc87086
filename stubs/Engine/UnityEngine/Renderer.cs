// Stand-in for UnityEngine.Renderer: enabled, sorting, and material (per-renderer copy on first get).
namespace UnityEngine
{
    public class Renderer : Component
    {
        private static Material s_DefaultMaterial;

        private Material m_Material;
        [System.NonSerialized] private Material instance;

        public bool enabled { get; set; } = true;

        public int sortingOrder { get; set; }

        public string sortingLayerName { get; set; } = "Default";

        /// <summary>
        /// This is private here, though Unity's Renderer exposes sharedMaterial publicly.
        /// </summary>
        private Material sharedMaterial => m_Material ?? (s_DefaultMaterial ??= new Material(Shader.Find("Sprites/Default")));

        public Material material
        {
            get
            {
                if (instance == null || m_Material != instance)
                {
                    instance = new Material(sharedMaterial);
                    m_Material = instance;
                }
                return instance;
            }
            set
            {
                m_Material = value;
                instance = value;
            }
        }

        internal override string DumpInfo()
        {
            return ("order=" + sortingOrder + (enabled ? "" : " disabled") + " " + sharedMaterial.FloatsInfo()).TrimEnd();
        }
    }
}
