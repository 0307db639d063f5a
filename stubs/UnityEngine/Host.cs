// Stand-in of the Unity engine (not Unity itself): the host side that Unity's player does, and the only API
// that Unity lacks. A test or the example builds scenes and prefabs, moves and presses the pointer and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        public const float FrameTime = 0.02f;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static bool building;
        static int nextOrder;
        static string pendingScene;

        public static readonly List<string> Log = new List<string>();
        public static readonly List<string> Errors = new List<string>();
        public static readonly List<string> LoadedScenes = new List<string>();
        public static readonly List<string> AndroidCalls = new List<string>();
        public static string CurrentScene;
        public static int Frame;

        class Invocation { public MonoBehaviour owner; public string method; public float next, rate; }

        /// <summary>Wipes every object, PlayerPrefs, time, input, the logs and the registered scenes.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) Kill(go);
            objects.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear(); scenes.Clear(); resources.Clear();
            Log.Clear(); Errors.Clear(); LoadedScenes.Clear(); AndroidCalls.Clear();
            CurrentScene = null; pendingScene = null; building = false; Frame = 0;
            PlayerPrefs.DeleteAll();
            Time.Reset();
            Input.Reset();
            Physics2D.Reset();
            DragonBones.Animation.durations.Clear();
            Random.rng = new System.Random(1);
        }

        /// <summary>Objects made inside build are the scene: their fields are set before any Awake runs.</summary>
        public static void BuildScene(Action build)
        {
            building = true;
            int first = nextOrder;
            try { build(); }
            finally { building = false; }
            foreach (GameObject go in objects.ToArray())
                if (go.order >= first) WakeUp(go);
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }
        public static void AddResource(string path, Object obj) { resources[path] = obj; }
        internal static Object Resource(string path) { Object o; resources.TryGetValue(path, out o); return o; }

        /// <summary>A prefab: outside the scene, gets no callbacks, is not found, only cloned.</summary>
        public static GameObject Prefab(string name)
        {
            GameObject go = new GameObject(name);
            MakePrefab(go);
            return go;
        }

        internal static void MakePrefab(GameObject go)
        {
            go.isPrefab = true;
            objects.Remove(go);
            foreach (Transform c in go.transform.children) MakePrefab(c.gameObject);
        }

        // ---- the pointer ----
        public static void PointerAt(Vector3 world)
        {
            Vector3 s = Camera.main.WorldToScreenPoint(world);
            Input.mousePosition = new Vector3(s.x, s.y, 0);
        }
        public static void Press() { Input.held = true; Input.pendingDown = true; }
        public static void Release() { Input.held = false; Input.pendingUp = true; }
        public static void Tap(Vector3 world)
        {
            PointerAt(world); Press(); RunFrames(1); Release(); RunFrames(1);
        }
        public static void Drag(Vector3 from, Vector3 to, int frames = 10)
        {
            PointerAt(from); Press(); RunFrames(1);
            for (int i = 1; i <= frames; i++)
            {
                PointerAt(Vector3.Lerp(from, to, (float)i / frames));
                RunFrames(1);
            }
            Release(); RunFrames(1);
        }

        public static void RunSeconds(float seconds) { RunFrames((int)Math.Ceiling(seconds / FrameTime - 1e-4)); }
        public static void RunFrames(int n) { for (int i = 0; i < n; i++) Step(); }

        static void Step()
        {
            Frame++;
            Time.Advance();
            Input.BeginFrame();
            StartPending();
            // FixedUpdate and the physics step run exactly once per frame here whenever timeScale
            // is above zero, while Unity runs FixedUpdate as many times as its fixed timestep fits
            // into the frame, which can be zero or several.
            if (Time.timeScale > 0)
            {
                Each("FixedUpdate");
                Physics2D.Step();
            }
            Each("Update");
            RunCoroutines();
            RunInvokes();
            Each("LateUpdate");
            EndOfFrame();
        }

        static void StartPending()
        {
            bool again = true;
            while (again)
            {
                again = false;
                foreach (MonoBehaviour mb in Behaviours())
                {
                    if (mb.started || !mb.awoken || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
                    mb.started = true;
                    again = true;
                    Call(mb, "Start", null);
                }
            }
        }

        static void Each(string method)
        {
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy)
                    Call(mb, method, null);
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour && !c.destroyed) list.Add((MonoBehaviour)c);
            return list;
        }

        internal static IEnumerable<GameObject> Live()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed) yield return go;
        }

        internal static void Register(GameObject go)
        {
            go.order = nextOrder++;
            objects.Add(go);
        }

        /// <summary>Awake, once, for the scripts of an object that is (now) active in the live scene.</summary>
        internal static void WakeUp(GameObject go)
        {
            if (building || go.isPrefab || go.destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.awoken || mb.destroyed) continue;
                mb.awoken = true;
                Call(mb, "Awake", null);
            }
            foreach (Transform child in go.transform.children.ToArray()) WakeUp(child.gameObject);
        }

        internal static MethodInfo Method(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(Flags | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; break; }
            methods[key] = m;
            return m;
        }

        /// <summary>Calls a script's method by name, as Unity's messages do; an exception is logged and the frame goes on.</summary>
        internal static bool Call(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = Method(mb.GetType(), name);
            if (m == null) return false;
            try
            {
                object r = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
                IEnumerator e = r as IEnumerator;
                if (e != null) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException ex) { Error(mb.gameObject.name + " " + mb.GetType().Name + "." + name + ": " + ex.InnerException); }
            return true;
        }

        internal static void Error(string message)
        {
            Errors.Add(message);
            Log.Add("ERROR " + message);
            Console.WriteLine("ERROR " + message);
        }

        // ---- coroutines and invokes ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner, routine = routine, startFrame = Frame };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext()) { co.done = true; return; }
            }
            catch (Exception ex)
            {
                co.done = true;
                Error(co.owner.GetType().Name + " coroutine: " + ex);
                return;
            }
            object y = co.routine.Current;
            co.waitingFor = y;
            WaitForSeconds w = y as WaitForSeconds;
            if (w != null) co.resumeAt = Time.time + w.seconds;
            IEnumerator nested = y as IEnumerator;
            if (nested != null) co.waitingFor = StartCoroutine(co.owner, nested);
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (co.startFrame == Frame) continue;
                if (co.waitingFor is WaitForSeconds && Time.time < co.resumeAt - 1e-5f) continue;
                Coroutine inner = co.waitingFor as Coroutine;
                if (inner != null && !inner.done) continue;
                Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in coroutines)
                if (co.owner == owner && (routine == null || co.routine == routine)) co.done = true;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            invokes.Add(new Invocation { owner = owner, method = method, next = Time.time + time, rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return invokes.Exists(i => i.owner == (object)owner && i.method == method);
        }

        static void RunInvokes()
        {
            foreach (Invocation inv in invokes.ToArray())
            {
                if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
                while (invokes.Contains(inv) && Time.time >= inv.next - 1e-5f)
                {
                    if (inv.rate > 0) inv.next += inv.rate; else invokes.Remove(inv);
                    if (inv.owner.gameObject.activeInHierarchy) Call(inv.owner, inv.method, null);
                }
            }
        }

        // ---- destroying and loading ----
        internal static void QueueDestroy(Object obj, float delay)
        {
            destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void EndOfFrame()
        {
            foreach (KeyValuePair<Object, float> d in destroys.ToArray())
            {
                if (Time.time < d.Value - 1e-5f) continue;
                destroys.Remove(d);
                DestroyNow(d.Key);
            }
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                foreach (GameObject go in objects.ToArray())
                    if (go.transform.parent == null && !go.transform.root.gameObject.keepOnLoad) DestroyNow(go);
                CurrentScene = name;
                LoadedScenes.Add(name);
                Log.Add("LoadScene " + name);
                Action build;
                if (scenes.TryGetValue(name, out build)) BuildScene(build);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component c = (Component)obj;
                // Destroying a Transform here destroys its whole GameObject, while Unity refuses
                // to destroy a Transform and only logs an error.
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            Kill(go);
        }

        /// <summary>
        /// Kill only marks and unlists the object, its components and its children, so destroyed
        /// scripts get no OnDisable or OnDestroy, which Unity sends to every script it destroys.
        /// </summary>
        static void Kill(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children) Kill(child.gameObject);
        }

        internal static void LoadScene(string name) { pendingScene = name; }
    }
}
