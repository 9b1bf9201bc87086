// Stand-in for UnityEngine.Vector4: 4D vector value type (converts to Color).
namespace UnityEngine
{
    public struct Vector4
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Vector4(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Vector4 one => new Vector4(1, 1, 1, 1);

        /// <summary>
        /// Unity also converts to and from Vector2 and Vector3.
        /// </summary>
        public static implicit operator Color(Vector4 v) => new Color(v.x, v.y, v.z, v.w);
    }
}
