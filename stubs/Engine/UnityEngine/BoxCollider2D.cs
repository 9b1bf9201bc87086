// Stand-in for UnityEngine.BoxCollider2D: box shape, size 1x1 by default.
namespace UnityEngine
{
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override Vector2 LocalSize => size;
    }
}
