// Stand-in for UnityEngine.Component: owner GameObject, lifecycle state, component queries.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken;
        internal bool started;
        internal bool onEnabled;

        public GameObject gameObject => owner;

        public Transform transform => owner?.transform;

        public override string name { get { return owner?.name; } set { owner.name = value; } }

        public string tag { get { return owner.tag; } set { owner.tag = value; } }

        /// <summary>
        /// Plain string equality; Unity instead reports a tag that is not defined.
        /// </summary>
        public bool CompareTag(string tag) => owner.tag == tag;

        public T GetComponent<T>() => owner.GetComponent<T>();

        public bool TryGetComponent<T>(out T component) => owner.TryGetComponent(out component);

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => owner.GetComponentsInChildren<T>(includeInactive);

        internal virtual string DumpInfo() => null;
    }
}
