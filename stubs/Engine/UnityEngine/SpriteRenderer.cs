// Stand-in for UnityEngine.SpriteRenderer: sprite and colour (white by default) of a 2D renderer.
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;

        internal override string DumpInfo()
        {
            return "sprite=" + (sprite != null ? sprite.name : "none") + " color=" + Material.Rgba(color) + " " + base.DumpInfo();
        }
    }
}
