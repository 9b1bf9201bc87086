// Stand-in for UnityEngine.Resolution: screen width/height pair.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }
}
