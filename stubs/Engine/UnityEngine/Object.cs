// Stand-in for UnityEngine.Object: name, destroyed-equals-null, Instantiate/Destroy entry points.
namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public HideFlags hideFlags { get; set; }

        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => base.GetHashCode();

        public override string ToString() => name + " (" + GetType().FullName + ")";

        internal static bool IsNull(Object o) => (object)o == null || o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn)
            {
                return an && bn;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T Instantiate<T>(T original) where T : Object => Cloner.Clone(original, null, false, Vector3.zero, Quaternion.identity);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Cloner.Clone(original, null, true, position, rotation);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Cloner.Clone(original, parent, false, Vector3.zero, Quaternion.identity);

        public static void Destroy(Object obj) => Runtime.Destroy(obj, 0f);

        public static void Destroy(Object obj, float t) => Runtime.Destroy(obj, t);

        public static void DestroyImmediate(Object obj) => Runtime.DestroyNow(obj);

        /// <summary>
        /// This cast throws for a component. Unity accepts a component and keeps its GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).persistent = true;

        public static T FindAnyObjectByType<T>() where T : Object
        {
            foreach (Component c in Runtime.ActiveComponents())
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return null;
        }
    }
}
