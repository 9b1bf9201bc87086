// Stand-in for UnityEngine.Camera: orthographic (size 5) screen/world mapping, Camera.main lookup.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private const float Size = 5f;

        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);

        public static Camera main
        {
            get
            {
                foreach (Component c in Runtime.ActiveComponents())
                {
                    if (c is Camera cam && !cam.destroyed && cam.enabledFlag && cam.owner.activeInHierarchy && cam.owner.tag == "MainCamera")
                    {
                        return cam;
                    }
                }
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) => ToWorld(this, position);

        public Vector3 WorldToScreenPoint(Vector3 position) => ToScreen(this, position);

        /// <summary>
        /// The origin is at the camera's z and the direction is always world forward, whatever the
        /// camera's rotation; Unity's orthographic ray starts on the near plane and points along
        /// the camera's forward.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position) => new Ray(ToWorld(this, new Vector3(position.x, position.y, 0)), Vector3.forward);

        private static Rect PixelRect(Camera cam)
        {
            Rect r = cam != null ? cam.rect : new Rect(0, 0, 1, 1);
            return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height);
        }

        private static Vector3 Center(Camera cam) => cam != null ? cam.transform.position : new Vector3(0, 0, -10);

        private static Vector3 ToWorld(Camera cam, Vector3 s)
        {
            Rect px = PixelRect(cam);
            Vector3 c = Center(cam);
            float aspect = px.height > 0 ? px.width / px.height : 1f;
            return new Vector3(c.x + ((s.x - px.x) / px.width - 0.5f) * 2f * Size * aspect, c.y + ((s.y - px.y) / px.height - 0.5f) * 2f * Size, c.z + s.z);
        }

        internal static Vector3 ToScreen(Camera cam, Vector3 w)
        {
            Rect px = PixelRect(cam);
            Vector3 c = Center(cam);
            float aspect = px.height > 0 ? px.width / px.height : 1f;
            return new Vector3(px.x + ((w.x - c.x) / (2f * Size * aspect) + 0.5f) * px.width, px.y + ((w.y - c.y) / (2f * Size) + 0.5f) * px.height, w.z - c.z);
        }
    }
}
