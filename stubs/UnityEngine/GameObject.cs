// Stands in for UnityEngine.GameObject: components, activation, tag.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();

        // Only typeof(RectTransform) is ever given: a UI object.
        public GameObject(string name, params Type[] components) : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0) { }
        internal GameObject(string name, bool rect)
        {
            this.name = name;
            transform = rect ? new RectTransform() : new Transform();
            transform.m_GameObject = this;
            m_Components.Add(transform);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted and compared as plain text; Unity rejects a tag that is not
        /// defined in its tag manager, throwing when it is set and logging an error when it is
        /// compared.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool CompareTag(string tag) => this.tag == tag;

        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.m_Parent)
                    if (!t.m_GameObject.activeSelf) return false;
                return !m_Destroyed;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (activeInHierarchy == was) return;
            if (value) Host.Activated(this); else Host.Deactivated(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is MonoBehaviour mb && activeInHierarchy) Host.Awaken(mb);
            return c;
        }

        internal void Attach(Component c)
        {
            c.m_GameObject = this;
            m_Components.Add(c);
            Host.Register(c);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
                if (c is T t && !c.m_Destroyed) return t;
            return default;
        }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            if (includeInactive || activeInHierarchy)
            {
                T t = GetComponent<T>();
                if (t != null) return t;
            }
            foreach (Transform child in transform.m_Children)
            {
                T t = child.m_GameObject.GetComponentInChildren<T>(includeInactive);
                if (t != null) return t;
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }
        void Collect<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in m_Components)
                if (c is T t && !c.m_Destroyed) list.Add(t);
            foreach (Transform child in transform.m_Children) child.m_GameObject.Collect(list, includeInactive);
        }

        internal override void DestroyNow()
        {
            if (m_Destroyed) return;
            DestroyTree();
            transform.AttachTo(null);
        }

        void DestroyTree()
        {
            foreach (Component c in m_Components.ToArray()) Host.ComponentGone(c);
            m_Destroyed = true;
            foreach (Transform child in transform.m_Children.ToArray()) child.m_GameObject.DestroyTree();
        }
    }
}
