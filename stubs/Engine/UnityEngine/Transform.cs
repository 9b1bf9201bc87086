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

        internal Transform()
        {
        }

        public Transform parent => parentTransform;

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            bool was = gameObject.activeInHierarchy;
            Vector3 pos = position, scale = lossyScale;
            parentTransform?.children.Remove(this);
            parentTransform = parent;
            parent?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                localScale = parent == null ? scale : Divide(scale, parent.lossyScale);
            }
            Runtime.Refresh(gameObject, was);
        }

        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; } = Vector3.one;

        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Vector3 position
        {
            // World position here ignores the parent's rotation and combines only parent position
            // and scale, while Unity also rotates the offset by the parent's rotation.
            get { return parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition); }
            set { localPosition = parentTransform == null ? value : Divide(value - parentTransform.position, parentTransform.lossyScale); }
        }

        public Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        private static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

        public Transform root => parentTransform == null ? this : parentTransform.root;

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public int GetSiblingIndex() => parentTransform == null ? Runtime.Roots().IndexOf(gameObject) : parentTransform.children.IndexOf(this);

        /// <summary>
        /// This matches only a direct child's exact name, while Unity's Find also follows
        /// slash-separated paths.
        /// </summary>
        public Transform Find(string n) => children.Find(c => c.name == n);

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        internal override string DumpInfo()
        {
            Vector3 p = position, s = localScale;
            string scale = Vector3.Distance(s, Vector3.one) < 1e-5f ? "" : string.Format(CultureInfo.InvariantCulture, " scale=({0:0.##}, {1:0.##})", s.x, s.y);
            return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##})", p.x, p.y) + scale;
        }
    }
}
