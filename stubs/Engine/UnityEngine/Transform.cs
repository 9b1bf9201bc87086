// Stand-in for UnityEngine.Transform: parent/children hierarchy and local/world positions.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 localPos;
        private Quaternion localRot = Quaternion.identity;
        private Vector3 localScl = Vector3.one;

        internal Transform()
        {
        }

        public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays) => Runtime.Reparent(this, parent, worldPositionStays);

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }

        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }

        public Vector3 localScale { get { return localScl; } set { localScl = value; } }

        public Quaternion rotation { get { return localRot; } set { localRot = value; } }

        public Vector3 position
        {
            get { return parentTransform == null ? localPos : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPos); }
            set { localPos = parentTransform == null ? value : Divide(value - parentTransform.position, parentTransform.lossyScale); }
        }

        public Vector3 lossyScale => parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl);

        internal void SetWorldScale(Vector3 world)
        {
            localScl = parentTransform == null ? world : Divide(world, parentTransform.lossyScale);
        }

        private static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentTransform != null)
                {
                    t = t.parentTransform;
                }
                return t;
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public int GetSiblingIndex() => parentTransform == null ? Runtime.Roots().IndexOf(gameObject) : parentTransform.children.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
                parentTransform.children.Insert(Mathf.Clamp(index, 0, parentTransform.children.Count), this);
            }
        }

        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; t != null; t = t.parentTransform)
            {
                if (t == parent)
                {
                    return true;
                }
            }
            return false;
        }

        public Transform Find(string n)
        {
            foreach (Transform c in children)
            {
                if (c.name == n)
                {
                    return c;
                }
            }
            return null;
        }

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        internal override string DumpInfo()
        {
            Vector3 p = position;
            string scale = localScl == Vector3.one ? "" : string.Format(CultureInfo.InvariantCulture, " scale=({0:0.##}, {1:0.##})", localScl.x, localScl.y);
            return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##})", p.x, p.y) + scale;
        }
    }
}
