// Stand-in for UnityEngine.CircleCollider2D: circle shape, radius 0.5 by default.
namespace UnityEngine
{
    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal override bool IsCircle => true;

        internal override Vector2 LocalSize => new Vector2(radius * 2f, radius * 2f);
    }
}
