// Stand-in for UnityEngine.GameObject: components, active state, tag, component queries.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool persistent;

        public GameObject(string name)
        {
            Runtime.CheckMainThread();
            this.name = name;
            transform = new Transform();
            Runtime.Attach(this, transform);
            Runtime.objects.Add(this);
        }

        public Transform transform { get; }

        public GameObject gameObject => this;

        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws when a tag that is not defined
        /// in the project is assigned.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public bool activeSelf => activeSelfFlag;

        public bool activeInHierarchy => !destroyed && activeSelfFlag && (transform.parentTransform == null || transform.parentTransform.gameObject.activeInHierarchy);

        public void SetActive(bool value) => Runtime.SetActive(this, value);

        public T AddComponent<T>() where T : Component => (T)Runtime.AddComponent(this, typeof(T));

        public T GetComponent<T>()
        {
            T[] all = GetComponents<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        public Component GetComponent(Type type) => components.Find(c => type.IsInstanceOfType(c) && !c.destroyed);

        public Component GetComponent(string type) => components.Find(c => c.GetType().Name == type && !c.destroyed);

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed)
                {
                    list.Add(t);
                }
            }
            return list.ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            list.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform.children)
            {
                Collect(child.gameObject, includeInactive, list);
            }
        }
    }
}
