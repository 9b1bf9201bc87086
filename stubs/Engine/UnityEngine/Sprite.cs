// Stand-in for UnityEngine.Sprite: a named image asset; scenes may make blank placeholders with new Sprite().
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
    }
}
