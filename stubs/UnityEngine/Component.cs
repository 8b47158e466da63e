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
        public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }
        public bool CompareTag(string tag) => m_GameObject.tag == tag;

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => m_GameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_GameObject.GetComponentsInChildren<T>(includeInactive);

        internal override void DestroyNow()
        {
            if (m_Destroyed || this is Transform) return;
            Host.ComponentGone(this, m_GameObject.activeInHierarchy);
            m_GameObject.m_Components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        internal bool m_Awoken;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (m_Awoken && !m_Destroyed && m_GameObject.activeInHierarchy && this is MonoBehaviour mb)
                    Host.Send(mb, value ? mb.m_Msgs.OnEnable : mb.m_Msgs.OnDisable);
            }
        }
        public bool isActiveAndEnabled => m_Enabled && m_GameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Started;
        internal readonly Host.Messages m_Msgs;
        internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();

        internal readonly Action m_Update, m_LateUpdate, m_FixedUpdate;

        public MonoBehaviour()
        {
            m_Msgs = Host.Messages.For(GetType());
            m_Update = Host.Bind(this, m_Msgs.Update);
            m_LateUpdate = Host.Bind(this, m_Msgs.LateUpdate);
            m_FixedUpdate = Host.Bind(this, m_Msgs.FixedUpdate);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            m_Coroutines.Add(c);
            Host.sCoroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in m_Coroutines.ToArray()) if (c.m_Root == routine) c.Stop();
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null && routine.m_Owner == this) routine.Stop(); }
        // As in Unity, a name stops only coroutines started by name, and the game starts none that way.
        public void StopCoroutine(string methodName) { }
        public void StopAllCoroutines() { foreach (Coroutine c in m_Coroutines.ToArray()) c.Stop(); }

        public void Invoke(string methodName, float time)
        {
            MethodInfo m = Host.Messages.Find(GetType(), methodName, null);
            if (m == null) { Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called."); return; }
            Host.AddTimer(time, this, methodName, () => Host.Send(this, m));
        }
        public void CancelInvoke() => Host.CancelTimers(this, null);
        public void CancelInvoke(string methodName) => Host.CancelTimers(this, methodName);
        public bool IsInvoking(string methodName) => Host.HasTimer(this, methodName);
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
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

        internal void Stop()
        {
            m_Done = true;
            m_Owner.m_Coroutines.Remove(this);
        }

        // Runs to the next yield and records what it waits for.
        internal void Step()
        {
            m_LastFrame = Time.frameCount;
            m_EndOfFrame = false;
            m_WakeTime = 0;
            while (!m_Done)
            {
                IEnumerator e = mStack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Host.Report(ex); Stop(); return; }
                if (m_Done) return;
                if (!more)
                {
                    mStack.Pop();
                    if (mStack.Count == 0) { Stop(); return; }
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
