// Stand-in for UnityEngine.Renderer: enabled, sorting, and material (per-renderer copy on first get).
namespace UnityEngine
{
    public class Renderer : Component
    {
        private static Material s_DefaultMaterial;

        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material m_Material;
        [SerializeField] private int m_SortingOrder;
        [SerializeField] private string m_SortingLayerName = "Default";
        [System.NonSerialized] private Material instance;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public Material sharedMaterial
        {
            get { return m_Material != null ? m_Material : DefaultMaterial; }
            set { m_Material = value; }
        }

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

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }

        public string sortingLayerName
        {
            get { return m_SortingLayerName; }
            set { m_SortingLayerName = value; }
        }

        private static Material DefaultMaterial
        {
            get
            {
                if (s_DefaultMaterial == null)
                {
                    s_DefaultMaterial = new Material(Shader.Find("Sprites/Default"));
                }
                return s_DefaultMaterial;
            }
        }

        internal override string DumpInfo()
        {
            return ("order=" + m_SortingOrder + (m_Enabled ? "" : " disabled") + " " + sharedMaterial.FloatsInfo()).TrimEnd();
        }
    }
}
