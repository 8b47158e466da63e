// Stands in for UnityEngine.Object: name, Unity's null for destroyed objects, Destroy, and Instantiate
// (a clone of the whole hierarchy whose serialized fields point into the clone).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int sNextId;
        internal int m_Id = ++sNextId;
        internal bool m_Destroyed;

        string mName;
        public virtual string name { get => mName; set => mName = value; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o) || (o == null && m_Destroyed);
        public override int GetHashCode() => m_Id;

        // As in Unity, the object goes at the end of the frame.
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj)) Host.sDestroyQueue.Add(obj);
        }

        internal virtual void DestroyNow() { m_Destroyed = true; }

        // A game object's or component's whole hierarchy, as a new root at the original's world place.
        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject or a Component can be cloned here; any other Object, such as a
            // Material, fails this cast with an InvalidCastException, whereas Unity clones it.
            GameObject src = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyTree(src, map);
            foreach (KeyValuePair<object, object> pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, c.GetType(), map, 0);
            root.name = src.name + "(Clone)";
            root.transform.localPosition = src.transform.position;
            root.transform.localRotation = src.transform.rotation;
            if (root.activeInHierarchy) Host.Activated(root);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, src.transform is RectTransform);
            go.tag = src.tag;
            go.activeSelf = src.activeSelf;
            map[src] = go;
            Transform st = src.transform, t = go.transform;
            map[st] = t;
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)nc).enabled = b.enabled;
                go.Attach(nc);
                map[c] = nc;
            }
            for (int i = 0; i < st.childCount; i++)
                CopyTree(st.GetChild(i).gameObject, map).transform.AttachTo(t);
            return go;
        }

        // The game's types copy what Unity serializes (their public fields); the engine's own copy all
        // fields except [NonSerialized] ones. References into the cloned hierarchy point at the clones.
        static void CopyFields(object from, object to, Type type, Dictionary<object, object> map, int depth)
        {
            bool engine = type.Assembly == typeof(Object).Assembly;
            for (; type != null && type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component)
                && type != typeof(object); type = type.BaseType)
            {
                foreach (FieldInfo f in type.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    // For the game's types, a private field marked [SerializeField] is skipped
                    // here, although Unity serializes it and so copies it.
                    if (!engine && (!f.IsPublic || !Serializable(f.FieldType))) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map, engine ? -1 : depth));
                }
            }
        }

        static bool Serializable(Type t)
        {
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
            return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
        }

        // depth -1: shallow (engine fields), else a deep copy as Unity's serializer makes.
        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object) return map.TryGetValue(v, out object m) ? m : v;
            Type t = v.GetType();
            if (t.IsValueType || v is string) return v;
            if (v is Array a)
            {
                if (depth < 0 && !typeof(Object).IsAssignableFrom(t.GetElementType())) return v;
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                return na;
            }
            if (depth < 0) return v;
            if (v is IList list && t.IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (object e in list) nl.Add(CopyValue(e, map, depth));
                return nl;
            }
            if (depth >= 7) return null;
            object n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, n, t, map, depth + 1);
            return n;
        }
    }
}
