// Stand-in for the Unity engine: the host API (Engine) that runs frames headless, and its object registry.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // ---- host API ----
        public static string DataPath { get; set; } = Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? Path.Combine(".", "data");
        public static string ResourcesPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static Dictionary<string, Action> SceneBuilders { get; } = new Dictionary<string, Action>();
        /// Debug output goes to Console.Out when true.
        public static bool LogToConsole { get; set; } = true;
        /// How many entries a placeholder prefab's list field holds, by "Type.field" (the host sets them; unnamed lists stay empty).
        public static Dictionary<string, int> PlaceholderListCounts { get; } = new Dictionary<string, int>();
        /// "Type.field" of a GameObject field -> name of a component field of the same type whose object it is (one prefab child).
        public static Dictionary<string, string> PlaceholderLinks { get; } = new Dictionary<string, string>();
        /// Every Debug.Log* line of this run (cleared by Reset).
        public static List<LogEntry> Log { get; } = new List<LogEntry>();
        /// Exceptions thrown by game callbacks (logged and swallowed as in Unity; cleared by Reset).
        public static List<Exception> Exceptions { get; } = new List<Exception>();
        public static event Action<LogEntry> Logged;
        /// Raised once a frame after Update (stand-ins such as the tween engine hook here).
        public static event Action FrameUpdated;
        /// Raised by Reset after the objects are gone (stand-ins clear their static state here).
        public static event Action ResetDone;
        public static NetworkReachability InternetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// Calls made through AndroidJavaObject/AndroidJavaClass (class name, method, arguments); cleared by Reset.
        public static List<(string cls, string method, object[] args)> JavaCalls { get; } = new List<(string, string, object[])>();
        /// The animator controllers' state machine (the host gives it; controllers are editor assets): from a state's
        /// full path ("" = any state) to another, when a trigger is set or a bool is true ("!name": false), or after a
        /// number of seconds in the state ("0.5"). Entering a state calls its behaviours' OnStateEnter.
        public static List<(string from, string when, string to)> AnimatorTransitions { get; set; } = new List<(string, string, string)>();
        /// Called with each new placeholder prefab before any copy is made: the host gives it the parts its prefab
        /// file would have (colliders, tags, points).
        public static Action<GameObject> PrefabMade { get; set; }

        public static void Seed(int seed) { Random.rng = new System.Random(seed); }

        public static void Reset()
        {
            foreach (var g in allObjects.ToList()) { foreach (var c in g.components) c.destroyed = true; g.destroyed = true; }
            allObjects.Clear(); behaviours.Clear(); startQueue.Clear();
            coroutines.Clear(); invokes.Clear(); pendingDestroy.Clear(); pendingScene = null;
            Resources.cache.Clear();
            time = realtime = 0; deltaTime = smoothDeltaTime = 0; frameCount = 0; timeScale = 1;
            Input.ResetState();
            Log.Clear(); Exceptions.Clear(); JavaCalls.Clear();
            Shader.ResetGlobals();
            Physics.Reset(); Animator.all.Clear();
            InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            PlayerPrefs.Load();
            ResetDone?.Invoke();
        }

        public static void Step(int frames = 1, float deltaTime = 1f / 30)
        {
            for (int f = 0; f < frames; f++) Frame(deltaTime);
        }

        public static void RunFor(float seconds, float deltaTime = 1f / 30)
        {
            float end = realtime + seconds;
            while (realtime < end - 1e-5f) Frame(deltaTime);
        }

        public static void SendApplicationPause(bool paused) => Broadcast("OnApplicationPause", paused);
        public static void SendApplicationFocus(bool focus) => Broadcast("OnApplicationFocus", focus);
        public static void Quit() => Broadcast("OnApplicationQuit", null);

        /// Delivers a trigger contact at once: OnTriggerEnter(other) on every script of target (Physics finds overlaps once a frame).
        public static void SendTrigger(Collider other, GameObject target) => SendTo(target, "OnTriggerEnter", other);
        public static void SendTriggerExit(Collider other, GameObject target) => SendTo(target, "OnTriggerExit", other);

        public static void PressKey(KeyCode key) => Input.QueueKey(key);
        public static void Swipe(Vector2 from, Vector2 to, int frames = 4) => Input.QueueSwipe(from, to, frames);
        public static void Tap(Vector2 at) => Input.QueueSwipe(at, at, 1);

        public struct LogEntry
        {
            public LogType type; public string message;
            public override string ToString() => $"{type}: {message}";
        }

        // ---- frame loop ----
        internal static float time, realtime, deltaTime, smoothDeltaTime, timeScale = 1;
        internal static int frameCount;
        internal static readonly List<GameObject> allObjects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<(Object obj, float at)> pendingDestroy = new List<(Object, float)>();
        internal static string pendingScene;
        static bool endOfFrame;

        internal class Invocation
        {
            public readonly MonoBehaviour owner; public readonly string method; public float at; public readonly float repeat; public bool cancelled;
            public Invocation(MonoBehaviour o, string m, float at, float r) { owner = o; method = m; this.at = at; repeat = r; }
        }

        static void Frame(float dt)
        {
            frameCount++;
            deltaTime = dt * timeScale;
            smoothDeltaTime = frameCount == 1 ? deltaTime : smoothDeltaTime + (deltaTime - smoothDeltaTime) * 0.2f;
            time += deltaTime; realtime += dt;
            Input.BeginFrame();
            RunStarts();
            // FixedUpdate runs exactly once per frame with the frame's variable step, unlike
            // Unity, which runs it on a fixed timestep zero or more times per frame.
            Call("FixedUpdate");
            Physics.UpdateContacts();
            Call("Update");
            RunInvokes();
            RunCoroutines();
            Animator.UpdateAll(deltaTime);
            FrameUpdated?.Invoke();
            Call("LateUpdate");
            endOfFrame = true; RunCoroutines(); endOfFrame = false;
            foreach (var d in pendingDestroy.Where(d => d.at <= time).ToList()) { pendingDestroy.Remove(d); DestroyNow(d.obj); }
            if (pendingScene != null) LoadPendingScene();
            coroutines.RemoveAll(c => c.done || c.stopped);
            behaviours.RemoveAll(b => !b.Alive);
        }

        static void RunStarts()
        {
            for (int i = 0; i < startQueue.Count; i++)
            {
                var b = startQueue[i];
                b.startQueued = false;
                if (!b.isActiveAndEnabled || b.started) continue;
                b.started = true;
                if (Invoke(b, "Start", null) is IEnumerator r) b.StartCoroutine(r);
            }
            startQueue.Clear();
        }

        static void Call(string method)
        {
            foreach (var b in behaviours.ToArray())
                if (b.started && b.enabledCalled && b.Alive) Invoke(b, method, null);
        }

        static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (i.cancelled || !i.owner.Alive) { invokes.Remove(i); continue; }
                if (time < i.at) continue;
                if (i.repeat < 0) invokes.Remove(i); else i.at += Math.Max(i.repeat, 1e-4f);
                var m = FindMethod(i.owner.GetType(), i.method, 0);
                if (m == null) Debug.LogError($"Trying to Invoke method: {i.owner.GetType().Name}.{i.method} couldn't be called.");
                else Invoke(i.owner, m, null);
            }
        }

        static void RunCoroutines()
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done || c.stopped) continue;
                bool ready = c.waitFor switch
                {
                    WaitForEndOfFrame _ => endOfFrame,
                    float until => !endOfFrame && time >= until,
                    Coroutine other => !endOfFrame && (other.done || other.stopped),
                    AsyncOperation op => !endOfFrame && op.isDone,
                    int frame => !endOfFrame && frameCount > frame,
                    _ => !endOfFrame,
                };
                if (ready) Advance(c);
            }
        }

        internal static void Advance(Coroutine c)
        {
            while (true)
            {
                if (c.stopped || !c.owner.Alive) { c.done = true; return; }
                var top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e); c.done = true; return; }
                if (c.stopped) { c.done = true; return; }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { c.done = true; return; }
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.waitFor = y switch
                {
                    WaitForSeconds w => time + w.seconds,
                    WaitForEndOfFrame e => e,
                    Coroutine o => o,
                    AsyncOperation op => op,
                    _ => (object)frameCount,
                };
                return;
            }
        }

        // ---- objects ----
        internal static IEnumerable<GameObject> Roots() => allObjects.Where(g => g.Alive && g.transform.parent == null);

        internal static IEnumerable<Object> LiveObjects(Type t)
        {
            if (t == typeof(GameObject)) return allObjects.Where(g => g.Alive && g.activeInHierarchy);
            return allObjects.Where(g => g.Alive && g.activeInHierarchy).SelectMany(g => g.components)
                .Where(c => t.IsInstanceOfType(c) && c.Alive).Cast<Object>();
        }

        internal static void AddToScene(GameObject root)
        {
            foreach (var t in root.transform.Subtree(true))
                if (!t.go.inScene) { t.go.inScene = true; allObjects.Add(t.go); }
            RefreshTree(root);
        }

        internal static void RefreshTree(GameObject go)
        {
            if (!go.inScene) return;
            foreach (var t in go.transform.Subtree(true).ToList())
                foreach (var c in t.go.components.ToArray()) Refresh(c);
        }

        /// Brings a script's callbacks in line with its object's state: Awake, OnEnable, OnDisable.
        internal static void Refresh(Component c)
        {
            if (!(c is MonoBehaviour b) || !b.Alive || !b.go.inScene) return;
            bool active = b.go.activeInHierarchy;
            if (active && !b.awoken)
            {
                b.awoken = true;
                behaviours.Add(b);
                Invoke(b, "Awake", null);
                if (!b.Alive) return;
                active = b.go.activeInHierarchy;
            }
            bool want = active && b.enabled;
            if (want && !b.enabledCalled)
            {
                b.enabledCalled = true;
                Invoke(b, "OnEnable", null);
                if (!b.started && !b.startQueued) { b.startQueued = true; startQueue.Add(b); }
            }
            else if (!want && b.enabledCalled)
            {
                b.enabledCalled = false;
                Invoke(b, "OnDisable", null);
            }
            if (!active) b.StopAllCoroutines();
        }

        internal static void DestroyNow(Object o)
        {
            if (!o) return;
            if (o is GameObject go)
            {
                var all = go.transform.Subtree(true).ToList();
                foreach (var t in all) foreach (var c in t.go.components.ToArray()) Disable(c);
                foreach (var t in all)
                {
                    foreach (var c in t.go.components) c.destroyed = true;
                    t.go.destroyed = true;
                    allObjects.Remove(t.go);
                }
                go.transform.SetParentRaw(null);
            }
            else if (o is Component c)
            {
                // Destroying a Transform destroys its whole GameObject in this stub; Unity refuses
                // with an error and leaves the object in place.
                if (c is Transform) { DestroyNow(c.go); return; }
                Disable(c);
                c.destroyed = true;
                c.go.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void Disable(Component c)
        {
            if (!(c is MonoBehaviour b) || b.destroyed) return;
            if (b.enabledCalled) { b.enabledCalled = false; Invoke(b, "OnDisable", null); }
            if (b.awoken) Invoke(b, "OnDestroy", null);
            b.StopAllCoroutines();
        }

        static void LoadPendingScene()
        {
            var name = pendingScene; pendingScene = null;
            foreach (var r in Roots().ToList()) if (!r.dontDestroy) DestroyNow(r);
            if (SceneBuilders.TryGetValue(name, out var build)) build();
            else Debug.LogError($"Scene '{name}' has no builder (Engine.SceneBuilders).");
        }

        // ---- reflection ----
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// Finds an instance method by name on t or its bases (private too); args -1 = any count up to one.
        internal static MethodInfo FindMethod(Type t, string name, int args)
        {
            if (methods.TryGetValue((t, name, args), out var m)) return m;
            for (var bt = t; bt != null && m == null; bt = bt.BaseType)
                m = bt.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && (args < 0 ? x.GetParameters().Length <= 1 : x.GetParameters().Length == args))
                    .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(t, name, args)] = m;
        }

        internal static object Invoke(object target, string method, object arg)
        {
            var m = FindMethod(target.GetType(), method, arg == null ? 0 : 1);
            return m == null ? null : Invoke(target, m, arg == null ? null : new[] { arg });
        }

        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); return null; }
        }

        internal static void CallMagic(object target, string method) => Invoke(target, method, null);

        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        static void Broadcast(string method, object arg)
        {
            foreach (var b in behaviours.ToArray()) if (b.Alive) Invoke(b, method, arg);
        }

        static void SendTo(GameObject go, string method, object arg)
        {
            // As in Unity, disabled scripts get trigger messages too (the object must be active).
            if (!go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray()) if (c is MonoBehaviour b && b.Alive) Invoke(b, method, arg);
        }

        internal static void WriteLog(LogType type, string message)
        {
            var e = new LogEntry { type = type, message = message };
            Log.Add(e);
            if (LogToConsole) Console.Out.WriteLine(e.ToString().Replace("\r", "").Replace("\n", " | "));
            Logged?.Invoke(e);
        }
    }
}
