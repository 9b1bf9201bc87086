// Stand-in for UnityEngine.Collision2D: the colliders of a collision.
namespace UnityEngine
{
    public class Collision2D
    {
        internal Collision2D(Collider2D collider, Collider2D otherCollider)
        {
            this.collider = collider;
            this.otherCollider = otherCollider;
        }

        public Collider2D collider { get; }
        public Collider2D otherCollider { get; }
    }
}
