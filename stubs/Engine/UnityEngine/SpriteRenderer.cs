// Stand-in for UnityEngine.SpriteRenderer: sprite and colour (white by default) of a 2D renderer.
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Color m_Color = Color.white;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        internal override string DumpInfo()
        {
            return "sprite=" + (m_Sprite != null ? m_Sprite.name : "none") + " color=" + Material.Rgba(m_Color) + " " + base.DumpInfo();
        }
    }
}
