// Stand-in for UnityEngine.Camera: orthographic screen/world mapping, Camera.main lookup.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public Color backgroundColor { get; set; } = Color.black;

        public static Camera main
        {
            get
            {
                foreach (Component c in Runtime.ActiveComponents())
                {
                    if (c is Camera cam && !cam.destroyed && cam.enabledFlag && cam.owner.activeInHierarchy && cam.owner.CompareTag("MainCamera"))
                    {
                        return cam;
                    }
                }
                return null;
            }
        }

        public Rect pixelRect => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
        public int pixelWidth => (int)pixelRect.width;
        public int pixelHeight => (int)pixelRect.height;
        public float aspect => pixelRect.height > 0 ? pixelRect.width / pixelRect.height : 1f;

        public Vector3 ScreenToWorldPoint(Vector3 position) => ToWorld(this, position);

        public Vector3 WorldToScreenPoint(Vector3 position) => ToScreen(this, position);

        public Ray ScreenPointToRay(Vector3 position) => new Ray(ToWorld(this, new Vector3(position.x, position.y, 0)), Vector3.forward);

        internal static Vector3 ToWorld(Camera cam, Vector3 s)
        {
            Rect px = cam != null ? cam.pixelRect : new Rect(0, 0, Screen.width, Screen.height);
            float size = cam != null ? cam.orthographicSize : 5f;
            Vector3 c = cam != null ? cam.transform.position : new Vector3(0, 0, -10);
            float aspect = px.height > 0 ? px.width / px.height : 1f;
            return new Vector3(c.x + ((s.x - px.x) / px.width - 0.5f) * 2f * size * aspect, c.y + ((s.y - px.y) / px.height - 0.5f) * 2f * size, c.z + s.z);
        }

        internal static Vector3 ToScreen(Camera cam, Vector3 w)
        {
            Rect px = cam != null ? cam.pixelRect : new Rect(0, 0, Screen.width, Screen.height);
            float size = cam != null ? cam.orthographicSize : 5f;
            Vector3 c = cam != null ? cam.transform.position : new Vector3(0, 0, -10);
            float aspect = px.height > 0 ? px.width / px.height : 1f;
            return new Vector3(px.x + ((w.x - c.x) / (2f * size * aspect) + 0.5f) * px.width, px.y + ((w.y - c.y) / (2f * size) + 0.5f) * px.height, w.z - c.z);
        }
    }
}
