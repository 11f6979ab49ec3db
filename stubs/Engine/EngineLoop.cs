// Stand-in for the Unity player loop: the one world, Awake/Start/Update/OnDestroy messages, coroutines,
// Invoke, end-of-frame destruction, scene loads, and the wait for web answers before the clock advances.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class EngineLoop
    {
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour mb, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly List<Task> pending = new List<Task>();
        static int frame;
        static int? sceneToLoad;

        /// <summary>Where Debug.Log lines and caught exceptions go.</summary>
        public static Action<string> LogHandler = Console.WriteLine;
        /// <summary>Called at the end of every frame (tweens, physics, input), in the order added.</summary>
        internal static event Action EndOfFrame;
        internal static event Action Resetting;

        public static int ActiveScene { get; private set; }
        public static bool QuitRequested { get; internal set; }

        /// <summary>True while a scene is to load or a coroutine waits for a web answer or for the next frame (not for seconds).</summary>
        public static bool Busy => sceneToLoad != null || coroutines.Any(c => !c.done && !c.stopped && c.owner && (c.waiting == null || c.waiting is AsyncOperation));

        public static IReadOnlyList<GameObject> Roots => roots;

        /// <summary>An empty world, as a new process finds it, holding scene 0's main camera.</summary>
        public static void Reset()
        {
            roots.Clear(); kept.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); doomed.Clear(); pending.Clear();
            frame = 0; sceneToLoad = null; ActiveScene = 0; QuitRequested = false; Time.time = 0;
            Resetting?.Invoke();
            MakeSceneObjects();
        }

        public static void Frame()
        {
            frame++;
            // Time advances by a fixed Time.Step each frame, not by real elapsed time as in Unity.
            Time.time += Time.Step;
            foreach (var mb in Live())
                if (!mb.started) { mb.started = true; Send(mb, "Start"); }
            foreach (var mb in Live())
                if (mb.started) { Send(mb, "FixedUpdate"); Send(mb, "Update"); }
            foreach (var inv in invokes.Where(i => i.at <= Time.time).ToList())
            {
                invokes.Remove(inv);
                if (inv.mb && inv.mb.gameObject.activeInHierarchy) Send(inv.mb, inv.method);
            }
            foreach (var c in coroutines.ToList())
            {
                if (c.done || c.stopped || !c.owner) { coroutines.Remove(c); continue; }
                if (c.yieldFrame < frame && Ready(c)) Advance(c);
            }
            Flush();   // as in Unity, what this frame destroyed is gone before the physics step sends triggers
            EndOfFrame?.Invoke();
            Flush();
            if (sceneToLoad is int scene)
            {
                sceneToLoad = null;
                foreach (var go in roots.Where(r => !kept.Contains(r)).ToList()) Kill(go);
                ActiveScene = scene;
                // Loading a scene here only recreates the main camera, whereas Unity would
                // instantiate the scene's saved objects.
                MakeSceneObjects();
            }
            // Each frame blocks until the web tasks started so far finish or 60 seconds pass,
            // ignoring their failures; Unity never holds a frame for web requests.
            WaitForAnswers();
        }

        static IEnumerable<MonoBehaviour> Live() =>
            behaviours.ToList().Where(mb => !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy);

        static void MakeSceneObjects()
        {
            var cam = new GameObject("Main Camera") { tag = "MainCamera" };
            cam.AddComponent<Camera>();
        }

        internal static void LoadScene(int index) => sceneToLoad = index;

        internal static void WaitForAnswers()
        {
            Task[] tasks;
            lock (pending) { tasks = pending.ToArray(); pending.Clear(); }
            try { Task.WaitAll(tasks, TimeSpan.FromSeconds(60)); } catch (AggregateException) { }
        }

        public static void Log(string line) => LogHandler?.Invoke(line);

        public static void LogException(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Log("Exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        internal static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            var type = mb.GetType();
            if (!messages.TryGetValue((type, message), out var method))
            {
                for (var t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                messages[(type, message)] = method;
            }
            if (method == null) return;
            try
            {
                var result = method.Invoke(mb, args);
                if (result is IEnumerator routine) StartCoroutine(mb, routine);
            }
            catch (Exception e) { LogException(e); }
        }

        internal static void Register(MonoBehaviour mb)
        {
            behaviours.Add(mb);
            if (mb.gameObject.activeInHierarchy) { mb.awoken = true; Send(mb, "Awake"); }
        }

        internal static void Activated(GameObject go)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
                if (!mb.awoken && !mb.destroyed) { mb.awoken = true; Send(mb, "Awake"); }
            foreach (var child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) Activated(child.gameObject);
        }

        internal static void Deactivated(GameObject go)
        {
            foreach (var c in coroutines)
                if (c.owner && IsUnder(c.owner.transform, go.transform)) c.stopped = true;
        }

        static bool IsUnder(Transform t, Transform top)
        {
            for (; t != null; t = t.parent) if (t == top) return true;
            return false;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        sealed class Until { public float time; }

        static bool Ready(Coroutine c) => c.waiting switch
        {
            null => true,
            Until u => Time.time >= u.time,
            AsyncOperation op => op.isDone,
            Coroutine nested => nested.done || nested.stopped,
            _ => true,
        };

        static void Advance(Coroutine c)
        {
            while (!c.done && !c.stopped)
            {
                bool more;
                try { more = c.routine.MoveNext(); }
                catch (Exception e) { LogException(e); more = false; }
                if (!more) { c.done = true; Resume(c); return; }
                object y = c.routine.Current;
                if (y is IEnumerator inner) y = StartCoroutine(c.owner, inner);
                if (y is Coroutine nested && (nested.done || nested.stopped)) continue;
                c.yieldFrame = frame;
                c.waiting = y is WaitForSeconds w ? new Until { time = Time.time + w.seconds } : y;
                return;
            }
        }

        static void Resume(Coroutine finished)
        {
            foreach (var parent in coroutines.Where(p => p.waiting == finished).ToList())
            {
                parent.waiting = null;
                if (parent.owner) Advance(parent);
            }
        }

        internal static void Invoke(MonoBehaviour mb, string method, float delay) => invokes.Add((mb, method, Time.time + delay));

        internal static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !obj.destroyed && !doomed.Contains(obj)) doomed.Add(obj);
        }

        static void Flush()
        {
            while (doomed.Count > 0)
            {
                var obj = doomed[0];
                doomed.RemoveAt(0);
                if (obj is GameObject go) Kill(go);
                else if (obj is Component c && !c.destroyed)
                {
                    if (c is MonoBehaviour mb && mb.awoken) Send(mb, "OnDestroy");
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
            }
        }

        static void Kill(GameObject go)
        {
            if (go.destroyed) return;
            foreach (var child in go.transform.children.ToList()) Kill(child.gameObject);
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
                if (mb.awoken) Send(mb, "OnDestroy");
            foreach (var c in go.components) c.destroyed = true;
            foreach (var c in coroutines) if (c.owner && c.owner.gameObject == go) c.stopped = true;
            behaviours.RemoveAll(b => b.gameObject == go);
            go.destroyed = true;
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            roots.Remove(go);
            kept.Remove(go);
        }

        internal static void KeepOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            var t = go.transform;
            while (t.parent != null) t = t.parent;
            // Any object or component marks its root as kept, whereas Unity's DontDestroyOnLoad
            // only works for root objects and ignores others with a warning.
            kept.Add(t.gameObject);
        }

        /// <summary>A blank prefab: an object outside the scene that Resources hands out.</summary>
        internal static GameObject MakePrefab(string name)
        {
            // A prefab path with no file yields this blank object, whereas Unity's Resources.Load
            // returns null.
            var go = new GameObject(name) { placeholder = true };
            roots.Remove(go);
            return go;
        }

        /// <summary>True for an object of the world (under a root), false for a prefab that Resources holds.</summary>
        internal static bool InWorld(GameObject go)
        {
            var t = go.transform;
            while (t.parent != null) t = t.parent;
            return roots.Contains(t.gameObject);
        }

        internal static void AddRoot(GameObject go) => roots.Add(go);
        internal static void RemoveRoot(GameObject go) => roots.Remove(go);

        /// <summary>Engine components that a blank prefab's lookup adds; never the game's own scripts.</summary>
        internal static bool MadeOnLookup(Type type) =>
            type.Assembly == typeof(EngineLoop).Assembly && !type.IsAbstract && typeof(Component).IsAssignableFrom(type)
            && !typeof(Transform).IsAssignableFrom(type) && !typeof(MonoBehaviour).IsAssignableFrom(type)
            && !typeof(INotMadeOnLookup).IsAssignableFrom(type);

        /// <summary>Every object of the world in hierarchy order, with its slash path from its root.</summary>
        /// <summary>Siblings that share a name are told apart by their place among them: Store[1], Store[2] ….</summary>
        public static IEnumerable<(GameObject go, string path)> Walk(bool activeOnly)
        {
            var stack = new Stack<(Transform, string)>();
            foreach (var e in Named(roots.Select(r => r.transform).ToList(), "").Reverse()) stack.Push(e);
            while (stack.Count > 0)
            {
                var (t, path) = stack.Pop();
                if (activeOnly && !t.gameObject.activeSelf) continue;
                yield return (t.gameObject, path);
                foreach (var e in Named(t.children, path + "/").Reverse()) stack.Push(e);
            }
        }

        /// <summary>The active objects of the world in hierarchy order, without Walk's paths (for Camera.main and FindWithTag, called every frame).</summary>
        internal static IEnumerable<GameObject> Active()
        {
            var stack = new Stack<Transform>(roots.Select(r => r.transform).Reverse());
            while (stack.Count > 0)
            {
                var t = stack.Pop();
                if (!t.gameObject.activeSelf) continue;
                yield return t.gameObject;
                for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
            }
        }

        static IEnumerable<(Transform, string)> Named(List<Transform> siblings, string prefix)
        {
            var seen = new Dictionary<string, int>();
            foreach (var t in siblings.ToList())
            {
                seen[t.name] = seen.TryGetValue(t.name, out int n) ? n + 1 : 1;
                bool shared = siblings.Count(s => s.name == t.name) > 1;
                yield return (t, prefix + t.name + (shared ? "[" + seen[t.name] + "]" : ""));
            }
        }

        internal static GameObject FindActive(string name) =>
            Walk(true).Where(e => name.Contains('/') ? e.path == name || e.path.EndsWith("/" + name) : e.go.name == name)
                .Select(e => e.go).FirstOrDefault();

        internal static T Clone<T>(T original, Transform parent, bool worldSpace) where T : Object
        {
            if (original is GameObject go) return (T)(Object)CloneObject(go, parent, worldSpace);
            var c = (Component)(Object)original;
            return (T)(Object)CloneObject(c.gameObject, parent, worldSpace).GetComponent(c.GetType());
        }

        /// <summary>A copy under parent, at the original's place relative to the parent or (worldSpace) in the world.</summary>
        static GameObject CloneObject(GameObject src, Transform parent, bool worldSpace = false)
        {
            var go = new GameObject(src.name) { placeholder = src.placeholder, tag = src.tag, layer = src.layer };
            go.SetActive(false);
            go.transform.SetParent(parent, false);
            go.transform.localPosition = src.transform.localPosition;
            if (worldSpace) go.transform.position = src.transform.position;
            go.transform.localScale = src.transform.localScale;
            foreach (var c in src.components.Where(c => !(c is Transform)))
            {
                var copy = go.AddComponent(c.GetType());
                for (var t = c.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if ((f.FieldType.IsValueType || f.FieldType == typeof(string)) && !f.Name.Contains("destroyed")) f.SetValue(copy, f.GetValue(c));
            }
            foreach (var child in src.transform.children) CloneObject(child.gameObject, go.transform);
            go.SetActive(src.activeSelf);
            return go;
        }
    }

    /// <summary>Marks engine components that a blank prefab does not make on lookup (they come from prefab files).</summary>
    internal interface INotMadeOnLookup { }
}
