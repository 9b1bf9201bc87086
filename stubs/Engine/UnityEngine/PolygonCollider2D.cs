// Stand-in for UnityEngine.PolygonCollider2D: treated as a 1x1 box.
namespace UnityEngine
{
    public class PolygonCollider2D : Collider2D
    {
    }
}
