// Stand-in for UnityEngine.RaycastHit2D: the collider hit by Physics2D.Raycast (null when none).
namespace UnityEngine
{
    public struct RaycastHit2D
    {
        internal RaycastHit2D(Collider2D collider)
        {
            this.collider = collider;
        }

        public Collider2D collider { get; }
    }
}
