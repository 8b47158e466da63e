// Not Unity's API: the player loop that stands in for the engine's. It keeps the live components, coroutines and
// timers, and runs the frames: Start, Update, coroutines, Invoke, LateUpdate, physics, end-of-frame coroutines.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal sealed class Messages
        {
            /// <summary>
            /// Only these messages are looked up, so this host never calls OnEnable, OnDisable,
            /// OnTriggerStay, OnTriggerExit, OnCollisionStay, OnCollisionExit or any other message
            /// that Unity sends.
            /// </summary>
            public MethodInfo Awake, Start, Update, LateUpdate, FixedUpdate, OnDestroy,
                OnTriggerEnter, OnCollisionEnter, OnApplicationPause, OnApplicationFocus;
            static readonly Dictionary<Type, Messages> sCache = new Dictionary<Type, Messages>();

            public static Messages For(Type t)
            {
                if (sCache.TryGetValue(t, out Messages m)) return m;
                return sCache[t] = new Messages
                {
                    Awake = Find(t, "Awake", null), Start = Find(t, "Start", null), Update = Find(t, "Update", null),
                    LateUpdate = Find(t, "LateUpdate", null), FixedUpdate = Find(t, "FixedUpdate", null),
                    OnDestroy = Find(t, "OnDestroy", null),
                    OnTriggerEnter = Find(t, "OnTriggerEnter", typeof(Collider)),
                    OnCollisionEnter = Find(t, "OnCollisionEnter", typeof(Collision)),
                    OnApplicationPause = Find(t, "OnApplicationPause", typeof(bool)),
                    OnApplicationFocus = Find(t, "OnApplicationFocus", typeof(bool)),
                };
            }

            // Public or private, declared in the class or a base below MonoBehaviour.
            public static MethodInfo Find(Type t, string name, Type arg)
            {
                Type[] args = arg == null ? Type.EmptyTypes : new[] { arg };
                for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    MethodInfo m = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args, null);
                    if (m != null) return m;
                }
                return null;
            }
        }

        sealed class Timer
        {
            public double At;
            public Object Owner;
            public Action Call;
        }

        static readonly List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
        static readonly List<Collider> sColliders = new List<Collider>();
        static readonly List<Rigidbody> sBodies = new List<Rigidbody>();
        internal static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
        internal static readonly List<Object> sDestroyQueue = new List<Object>();
        static readonly List<Timer> sTimers = new List<Timer>();
        static HashSet<long> sContacts = new HashSet<long>();
        static bool sPress, sBackground;

        // Exceptions thrown by the game's messages, coroutines and invokes; as in Unity they are logged and the frame goes on.
        public static readonly List<Exception> Errors = new List<Exception>();

        public static void PressMouse() => sPress = true;

        public static void Run(float seconds)
        {
            // Run always takes 60 frames per second of game time, rounded (0.5 seconds gives 30
            // frames), whereas Unity's frame rate depends on the device and its load.
            for (int n = (int)Math.Round(seconds * 60f); n > 0; n--) Step();
        }

        public static void Step()
        {
            if (sBackground) return;
            Time.s_Frame++;
            Time.s_Time += Time.deltaTime;
            Input.s_MouseDown = sPress;
            sPress = false;

            for (bool any = true; any;)
            {
                any = false;
                foreach (MonoBehaviour b in sBehaviours.ToArray())
                    if (!b.m_Started && b.m_Awoken && Runs(b)) { b.m_Started = true; any = true; Send(b, b.m_Msgs.Start); }
            }
            MonoBehaviour[] all = sBehaviours.ToArray();
            foreach (MonoBehaviour b in all) if (b.m_Started && Runs(b)) Send(b, b.m_Msgs.Update);
            foreach (Coroutine c in sCoroutines.ToArray())
                if (!c.m_Done && !c.m_EndOfFrame && c.m_LastFrame < Time.s_Frame && Time.s_Time >= c.m_WakeTime) c.Step();
            foreach (Timer t in sTimers.Where(t => t.At <= Time.s_Time).OrderBy(t => t.At).ToArray())
                if (sTimers.Remove(t)) Call(t.Call);
            foreach (MonoBehaviour b in all) if (b.m_Started && Runs(b)) Send(b, b.m_Msgs.LateUpdate);
            // Physics runs once per frame, after LateUpdate, with that frame's deltaTime; in
            // Unity, FixedUpdate and the physics step run on a fixed timestep before Update, zero
            // or several times per frame.
            if (Time.deltaTime > 0f) Physics(all);
            foreach (Coroutine c in sCoroutines.ToArray()) if (c.m_EndOfFrame && !c.m_Done) c.Step();
            while (sDestroyQueue.Count > 0)
            {
                Object[] queue = sDestroyQueue.ToArray();
                sDestroyQueue.Clear();
                foreach (Object o in queue) o.DestroyNow();
            }
            sBehaviours.RemoveAll(b => b.m_Destroyed);
            sColliders.RemoveAll(c => c.m_Destroyed);
            sBodies.RemoveAll(r => r.m_Destroyed);
            sCoroutines.RemoveAll(c => c.m_Done);
        }

        // Sends OnApplicationFocus and OnApplicationPause as a phone does when the game goes to or comes from the background;
        // no frame runs while it is there.
        public static void SetPaused(bool paused)
        {
            sBackground = paused;
            foreach (MonoBehaviour b in sBehaviours.ToArray())
            {
                if (!b.m_Awoken || !b.gameObject.activeInHierarchy) continue;
                if (paused) { Send(b, b.m_Msgs.OnApplicationFocus, false); Send(b, b.m_Msgs.OnApplicationPause, true); }
                else { Send(b, b.m_Msgs.OnApplicationPause, false); Send(b, b.m_Msgs.OnApplicationFocus, true); }
            }
        }

        // Forgets every object, coroutine, timer, contact, the time and the input.
        public static void Reset()
        {
            sBehaviours.Clear(); sColliders.Clear(); sBodies.Clear(); sCoroutines.Clear();
            sDestroyQueue.Clear(); sTimers.Clear(); sContacts.Clear(); Errors.Clear();
            sPress = sBackground = Input.s_MouseDown = false;
            Time.s_Time = 0;
            Time.s_Frame = 0;
            Time.timeScale = 1f;
        }

        static bool Runs(MonoBehaviour b) => b.enabled && b.gameObject.activeInHierarchy;

        static void Physics(MonoBehaviour[] all)
        {
            foreach (MonoBehaviour b in all) if (b.m_Started && Runs(b)) Send(b, b.m_Msgs.FixedUpdate);
            foreach (Rigidbody rb in sBodies)
                if (!rb.isKinematic && rb.gameObject.activeInHierarchy)
                    rb.transform.position += rb.velocity * Time.deltaTime;

            var live = new List<(Collider c, Bounds b)>();
            foreach (Collider c in sColliders) if (Live(c)) live.Add((c, c.bounds));
            var now = new HashSet<long>();
            var events = new List<(Rigidbody rb, Collider a, Collider o)>();
            foreach (Rigidbody rb in sBodies)
            {
                if (!rb.gameObject.activeInHierarchy) continue;
                foreach ((Collider a, Bounds ab) in live)
                {
                    if (a.gameObject != rb.gameObject) continue;
                    foreach ((Collider o, Bounds ob) in live)
                    {
                        if (o.gameObject == rb.gameObject || !ab.Intersects(ob)) continue;
                        long key = a.m_Id < o.m_Id ? ((long)a.m_Id << 32) | (uint)o.m_Id : ((long)o.m_Id << 32) | (uint)a.m_Id;
                        if (now.Add(key) && !sContacts.Contains(key)) events.Add((rb, a, o));
                    }
                }
            }
            sContacts = now;
            foreach ((Rigidbody rb, Collider a, Collider o) in events)
            {
                if (!Live(a) || !Live(o)) continue;
                Rigidbody orb = o.GetComponent<Rigidbody>();
                if (a.isTrigger || o.isTrigger)
                {
                    SendAll(a.gameObject, m => m.OnTriggerEnter, o);
                    SendAll(o.gameObject, m => m.OnTriggerEnter, a);
                }
                else if (!rb.isKinematic || (orb != null && !orb.isKinematic))
                {
                    SendAll(a.gameObject, m => m.OnCollisionEnter, new Collision { collider = o });
                    SendAll(o.gameObject, m => m.OnCollisionEnter, new Collision { collider = a });
                }
            }
        }

        static bool Live(Collider c) => c.enabled && c.gameObject.activeInHierarchy;

        // Collision messages go to disabled behaviours too, as in Unity.
        static void SendAll(GameObject go, Func<Messages, MethodInfo> message, object arg)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb) Send(mb, message(mb.m_Msgs), arg);
        }

        internal static void Send(MonoBehaviour b, MethodInfo m, params object[] args)
        {
            if (m == null) return;
            try { m.Invoke(b, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        static void Call(Action a)
        {
            try { a(); }
            catch (Exception ex) { Report(ex); }
        }

        internal static void Report(Exception ex)
        {
            Errors.Add(ex);
            Console.Out.WriteLine(ex.ToString());
        }

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour mb) sBehaviours.Add(mb);
            else if (c is Collider col) sColliders.Add(col);
            else if (c is Rigidbody rb) sBodies.Add(rb);
        }

        // A behaviour added to an active object, or first met on an object that became active.
        internal static void Awaken(MonoBehaviour b)
        {
            if (b.m_Awoken) return;
            b.m_Awoken = true;
            Send(b, b.m_Msgs.Awake);
        }

        // The behaviours of an object and of its active children.
        static List<MonoBehaviour> Subtree(GameObject go, List<MonoBehaviour> list)
        {
            foreach (Component c in go.m_Components) if (c is MonoBehaviour mb) list.Add(mb);
            foreach (Transform t in go.transform.m_Children)
                if (t.m_GameObject.activeSelf) Subtree(t.m_GameObject, list);
            return list;
        }

        // Every Awake of the newly active objects; their Starts come with the next frame.
        internal static void Activated(GameObject go)
        {
            foreach (MonoBehaviour b in Subtree(go, new List<MonoBehaviour>()))
                if (b.gameObject.activeInHierarchy) Awaken(b);
        }

        // The coroutines of the objects that went inactive stop.
        internal static void Deactivated(GameObject go)
        {
            foreach (MonoBehaviour b in Subtree(go, new List<MonoBehaviour>())) b.StopCoroutines(null);
        }

        internal static void ComponentGone(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                mb.StopCoroutines(null);
                if (mb.m_Awoken) Send(mb, mb.m_Msgs.OnDestroy);
            }
            sTimers.RemoveAll(t => ReferenceEquals(t.Owner, c));
            c.m_Destroyed = true;
        }

        internal static void AddTimer(float seconds, Object owner, Action call)
            => sTimers.Add(new Timer { At = Time.s_Time + seconds - 1e-6, Owner = owner, Call = call });
    }
}
