// Stand-in for the Unity engine (UnityEngine): the player loop (lifecycle calls, coroutines, deferred destroys) and the host's handle on it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>What the host (the part Unity plays) calls: run frames, release buttons, name the prefs file.</summary>
    public static class Host
    {
        /// <summary>
        /// Time.deltaTime is always this value, and Time.time grows by it each frame, so 20 frames
        /// make one second; Unity measures real frame times, which vary.
        /// </summary>
        public const float frameTime = 0.05f;

        public static void RunFrames(int count) { for (int i = 0; i < count; i++) Engine.Frame(); }

        /// <summary>Input.GetButtonUp(button) is true during the next frame run only.</summary>
        public static void ReleaseButton(string button) { Input.pending.Add(button); }

        /// <summary>Setting it clears the in-memory prefs and loads the file if it exists.</summary>
        public static string PrefsFile { get { return PlayerPrefs.file; } set { PlayerPrefs.Open(value); } }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done, endOfFrame;
        internal int frame;          // first frame it may resume in
        internal double until = -1;  // Time.time it waits for (WaitForSeconds)
        internal Coroutine() { }
    }

    public sealed class WaitForEndOfFrame { }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    internal static class Engine
    {
        internal const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        internal static readonly List<Object> objects = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> lifecycle = new Dictionary<(Type, string), MethodInfo>();
        static int frame;
        static double now;
        static bool inFrame, inEndOfFrame;

        internal static bool IsEngineBase(Type t)
        {
            return t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object) || t == typeof(object);
        }

        /// <summary>
        /// A frame here calls only Start, Update, due coroutines and queued destroys; unlike Unity,
        /// there is no FixedUpdate, LateUpdate, OnGUI or physics step between them.
        /// </summary>
        internal static void Frame()
        {
            frame++;
            now = frame * (double)Host.frameTime;
            Time.time = (float)now;
            Time.deltaTime = Host.frameTime;
            Input.BeginFrame();
            inFrame = true;
            try
            {
                foreach (var b in objects.OfType<MonoBehaviour>().ToArray())
                {
                    if (!Runs(b) || b.started) continue;
                    b.started = true;
                    if (Call(b, "Start") is IEnumerator routine) b.StartCoroutine(routine);
                }
                foreach (var b in objects.OfType<MonoBehaviour>().ToArray())
                {
                    if (Runs(b) && b.started) Call(b, "Update");
                }
                Resume(co => !co.endOfFrame && co.frame <= frame && now >= co.until - 1e-4);
                inEndOfFrame = true;
                Resume(co => co.endOfFrame && co.frame <= frame);
                inEndOfFrame = false;
                while (toDestroy.Count > 0)
                {
                    Object o = toDestroy[0];
                    toDestroy.RemoveAt(0);
                    DestroyNow(o);
                }
            }
            finally
            {
                inFrame = inEndOfFrame = false;
                Input.EndFrame();
            }
        }

        static bool Runs(MonoBehaviour b) { return b.awoken && !b.destroyed && b.on && b.go.activeInHierarchy; }

        static void Resume(Func<Coroutine, bool> due)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (!co.done && due(co)) Step(co);
            }
            coroutines.RemoveAll(co => co.done);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                co.done = true;
                return co;
            }
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            if (co.done) return;
            if (!co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; return; }
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.Exception(e); more = false; }
            if (!more) { co.done = true; return; }
            // Only WaitForEndOfFrame and WaitForSeconds change when the routine resumes; any other
            // yielded value, a Coroutine included, resumes it next frame, whereas Unity waits for
            // a yielded Coroutine to finish.
            object yielded = co.routine.Current;
            co.endOfFrame = yielded is WaitForEndOfFrame;
            co.frame = co.endOfFrame && inFrame && !inEndOfFrame ? frame : frame + 1;
            co.until = yielded is WaitForSeconds w2 ? now + w2.seconds : -1;
        }

        static void StopCoroutines(GameObject go)
        {
            foreach (var co in coroutines) if (ReferenceEquals(co.owner.go, go)) co.done = true;
        }

        // ---- lifecycle ----

        static MethodInfo Lifecycle(Type type, string name)
        {
            if (lifecycle.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && !IsEngineBase(t); t = t.BaseType) m = t.GetMethod(name, Flags, null, Type.EmptyTypes, null);
            return lifecycle[(type, name)] = m;
        }

        static object Call(Component c, string name)
        {
            MethodInfo m = Lifecycle(c.GetType(), name);
            return m == null ? null : Invoke(c, m, null);
        }

        static object Invoke(Component c, MethodInfo m, object[] args)
        {
            try { return m.Invoke(c, args); }
            catch (TargetInvocationException e) { Debug.Exception(e.InnerException ?? e); }
            return null;
        }

        /// <summary>Awake (once ever), then OnEnable when enabled and active in hierarchy.</summary>
        internal static void Wake(Component c)
        {
            if (c.destroyed) return;
            if (!c.awoken) { c.awoken = true; Call(c, "Awake"); }
            if (!c.destroyed && c.IsOn && !c.live && c.go.activeInHierarchy) { c.live = true; Call(c, "OnEnable"); }
        }

        internal static void Sleep(Component c)
        {
            if (c.live) { c.live = false; Call(c, "OnDisable"); }
        }

        internal static List<GameObject> Subtree(GameObject root)
        {
            var list = new List<GameObject> { root };
            for (int i = 0; i < list.Count; i++) list.AddRange(list[i].transform.children.Select(t => t.gameObject));
            return list;
        }

        /// <summary>Runs a change to activity or parenting, then wakes or puts to sleep what it switched.</summary>
        internal static void ChangeActive(GameObject root, Action change)
        {
            var tree = Subtree(root);
            var before = tree.Select(g => g.activeInHierarchy).ToArray();
            change();
            Refresh(tree, before);
        }

        internal static void Refresh(List<GameObject> tree, bool[] before)
        {
            for (int i = 0; i < tree.Count; i++)
            {
                GameObject g = tree[i];
                bool was = before != null && before[i];
                if (g.destroyed || was == g.activeInHierarchy) continue;
                if (was) StopCoroutines(g);
                foreach (var c in g.components.ToArray())
                {
                    if (was) Sleep(c);
                    else if (g.activeInHierarchy) Wake(c);
                }
            }
        }

        /// <summary>Public List and array fields left null start empty, as serialization leaves them.</summary>
        internal static void FillEmpty(Component c)
        {
            foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.GetValue(c) != null) continue;
                Type t = f.FieldType;
                if (t.IsArray && t.GetArrayRank() == 1) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
            }
        }

        // ---- messages ----

        internal static void Send(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options)
        {
            bool received = false;
            if (go.activeInHierarchy)
            {
                foreach (var c in go.components.ToArray())
                {
                    if (!(c is MonoBehaviour) || c.destroyed) continue;
                    MethodInfo m = Receiver(c.GetType(), name, arg, hasArg);
                    if (m == null) continue;
                    received = true;
                    Invoke(c, m, m.GetParameters().Length == 1 ? new[] { arg } : null);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        static MethodInfo Receiver(Type type, string name, object arg, bool hasArg)
        {
            MethodInfo none = null;
            for (Type t = type; !IsEngineBase(t); t = t.BaseType)
            {
                foreach (var m in t.GetMethods(Flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    var ps = m.GetParameters();
                    if (ps.Length == 0 && none == null) none = m;
                    else if (ps.Length == 1 && hasArg && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) return m;
                }
            }
            return none;
        }

        // ---- destroy ----

        internal static void QueueDestroy(Object o) { if (!toDestroy.Any(d => ReferenceEquals(d, o))) toDestroy.Add(o); }

        internal static void DestroyNow(Object o)
        {
            // Destroying a Transform is silently skipped here; Unity refuses it too, but it logs
            // an error.
            if (o.destroyed || o is Transform) return;
            if (o is GameObject g)
            {
                Teardown(g);
                g.transform.Link(null);
            }
            else if (o is Component c)
            {
                Kill(c);
                c.go.components.Remove(c);
            }
            else Forget(o);
        }

        static void Teardown(GameObject g)
        {
            StopCoroutines(g);
            foreach (var c in g.components.ToArray()) Sleep(c);
            foreach (var child in g.transform.children.ToArray()) Teardown(child.gameObject);
            foreach (var c in g.components.ToArray()) Kill(c);
            Forget(g);
        }

        static void Kill(Component c)
        {
            if (c.destroyed) return;
            Sleep(c);
            foreach (var co in coroutines) if (ReferenceEquals(co.owner, c)) co.done = true;
            if (c.awoken) Call(c, "OnDestroy");
            Forget(c);
        }

        static void Forget(Object o)
        {
            o.destroyed = true;
            objects.Remove(o);
        }
    }
}
