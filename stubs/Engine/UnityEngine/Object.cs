// Stand-in for UnityEngine.Object: identity, name, destroyed-equals-null, Instantiate/Destroy entry points.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private static int nextId;
        private int id = ++nextId;
        private string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() => id;

        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => id;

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

        internal Object CloneAsset()
        {
            var copy = (Object)MemberwiseClone();
            copy.id = ++nextId;
            copy.objectName = objectName + "(Clone)";
            return copy;
        }

        public static T Instantiate<T>(T original) where T : Object => Cloner.Clone(original, null, false, Vector3.zero, Quaternion.identity);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Cloner.Clone(original, null, true, position, rotation);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Cloner.Clone(original, parent, false, Vector3.zero, Quaternion.identity);

        public static void Destroy(Object obj) => Runtime.Destroy(obj, 0f);

        public static void Destroy(Object obj, float t) => Runtime.Destroy(obj, t);

        public static void DestroyImmediate(Object obj) => Runtime.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (!IsNull(go))
            {
                go.transform.root.gameObject.persistent = true;
            }
        }

        public static T FindAnyObjectByType<T>() where T : Object
        {
            foreach (Component c in Runtime.ActiveComponents())
            {
                if (c is T t)
                {
                    return t;
                }
                if (typeof(T) == typeof(GameObject))
                {
                    return c.gameObject as T;
                }
            }
            return null;
        }
    }
}
