// Stand-in for UnityEngine.LayerMask: a serialized field type only (no layers here).
namespace UnityEngine
{
    public struct LayerMask
    {
    }
}
