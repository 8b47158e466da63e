// Stands in for UnityEngine.Component, Behaviour and MonoBehaviour (coroutines, Invoke), and the yield
// instructions the game's coroutines return.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject => m_GameObject;
        public override string name { get => m_GameObject.name; set => m_GameObject.name = value; }
        public Transform transform => m_GameObject.transform;
        public bool CompareTag(string tag) => m_GameObject.CompareTag(tag);

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => m_GameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_GameObject.GetComponentsInChildren<T>(includeInactive);

        internal override void DestroyNow()
        {
            if (m_Destroyed) return;
            Host.ComponentGone(this);
            m_GameObject.m_Components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field, so setting it calls no OnEnable or OnDisable, unlike Unity's enabled
        /// property, which does.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_Started;
        internal readonly Host.Messages m_Msgs;

        public MonoBehaviour() { m_Msgs = Host.Messages.For(GetType()); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            Host.sCoroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(IEnumerator routine) => StopCoroutines(routine);
        // As in Unity, a name stops only coroutines started by name, and the game starts none that way.
        public void StopCoroutine(string methodName) { }
        // This behaviour's coroutines started with routine, or all of them if it is null.
        internal void StopCoroutines(IEnumerator routine)
        {
            foreach (Coroutine c in Host.sCoroutines)
                if (ReferenceEquals(c.m_Owner, this) && (routine == null || c.m_Root == routine)) c.m_Done = true;
        }

        public void Invoke(string methodName, float time)
        {
            MethodInfo m = Host.Messages.Find(GetType(), methodName, null);
            if (m == null) { Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called."); return; }
            Host.AddTimer(time, this, () => Host.Send(this, m));
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame { }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Root;
        readonly Stack<IEnumerator> mStack = new Stack<IEnumerator>();
        internal bool m_Done, m_EndOfFrame;
        internal double m_WakeTime;
        internal int m_LastFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Root = routine;
            mStack.Push(routine);
        }

        // Runs to the next yield and records what it waits for.
        internal void Step()
        {
            m_LastFrame = Time.s_Frame;
            m_EndOfFrame = false;
            m_WakeTime = 0;
            while (!m_Done)
            {
                IEnumerator e = mStack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Host.Report(ex); m_Done = true; return; }
                if (m_Done) return;
                if (!more)
                {
                    mStack.Pop();
                    if (mStack.Count == 0) { m_Done = true; return; }
                    continue;
                }
                object y = e.Current;
                if (y is IEnumerator nested) { mStack.Push(nested); continue; }
                if (y is WaitForSeconds w) m_WakeTime = Time.s_Time + w.m_Seconds - 1e-6;
                else if (y is WaitForEndOfFrame) m_EndOfFrame = true;
                return;
            }
        }
    }
}
