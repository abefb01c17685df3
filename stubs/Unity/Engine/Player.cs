// Stand-in for the Unity player loop: messages, coroutines, simulated time, the await context,
// end-of-frame destruction and the web requests in flight. The host (player/) and tests drive it.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done, stopped, atEndOfFrame;
        internal int readyFrame;
        internal Func<bool> ready;
    }

    public static class Player
    {
        public static float FrameStep = 1f / 30f;
        /// <summary>Where the scripts' server (https://lessons.example) is sent; null keeps the URL as it is.</summary>
        public static string ServerUrl;
        public const string ScriptServer = "https://lessons.example";
        public static bool HasMicrophone = true;
        public static bool Quitting { get; private set; }
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static Action<string> Log = s => Console.WriteLine(s);

        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
        private static readonly List<Func<bool>> updaters = new List<Func<bool>>();
        internal static readonly List<Task> requests = new List<Task>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static readonly LoopContext context = new LoopContext();

        /// <summary>
        /// Gives every script under root the values a scene or prefab load gives serialized fields
        /// that hold none (see Cloner.FillDefaults). The host calls it once its objects are built.
        /// </summary>
        public static void Deserialize(GameObject root)
        {
            foreach (var b in root.GetComponentsInChildren<MonoBehaviour>(true)) Cloner.FillDefaults(b, 0);
        }

        /// <summary>Tears down every object (OnDisable and OnDestroy run) and starts a new session over dataPath.</summary>
        public static void Reset(string dataPath)
        {
            Enter();
            foreach (var go in GameObject.all.Where(g => g.transform.parent == null).ToList()) DestroyNow(go);
            GameObject.all.Clear(); behaviours.Clear(); coroutines.Clear(); toDestroy.Clear(); updaters.Clear();
            lock (requests) requests.Clear();
            Exceptions.Clear();
            Time.time = 0; Time.deltaTime = 0; Time.frameCount = 0;
            Quitting = false;
            Input.Reset();
            Application.Reset(dataPath);
            PlayerPrefs.Load();
        }

        internal static void Enter()
        {
            if (SynchronizationContext.Current != context) SynchronizationContext.SetSynchronizationContext(context);
        }

        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            Exceptions.Add(e);
            Log("Exception: " + e);
        }

        internal static MethodInfo FindMessage(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return messages[(type, name)] = m;
        }

        /// <summary>Calls a message by name as the engine does; an IEnumerator result runs as a coroutine.</summary>
        public static void Send(MonoBehaviour b, string name)
        {
            var m = FindMessage(b.GetType(), name);
            if (m == null) return;
            try
            {
                var r = m.Invoke(b, null);
                if (r is IEnumerator e) StartCoroutine(b, e);
            }
            catch (Exception e) { Report(e); }
        }

        private static void Wake(Component c)
        {
            if (!(c is MonoBehaviour b) || c.destroyed) return;
            if (!b.awoken)
            {
                b.awoken = true;
                behaviours.Add(b);
                Send(b, "Awake");
            }
            if (b.enabled && !b.enabledCalled && b.gameObject.activeInHierarchy && !b.destroyed)
            {
                b.enabledCalled = true;
                Send(b, "OnEnable");
            }
        }

        internal static void Activated(GameObject go)
        {
            Enter();
            foreach (var t in go.transform.SelfAndDescendants().ToList())
            {
                if (!t.gameObject.activeInHierarchy) continue;
                foreach (var c in t.gameObject.components.ToList()) Wake(c);
            }
        }

        /// <summary>
        /// Unlike Unity, Wake runs here even when the component's object is inactive, so Awake is
        /// sent at once. Unity holds Awake back until the object becomes active.
        /// </summary>
        internal static void ComponentAdded(Component c) { Enter(); Wake(c); }

        internal static List<MonoBehaviour> ActiveBehaviours(GameObject go)
        {
            return go.transform.SelfAndDescendants().SelectMany(t => t.gameObject.components).OfType<MonoBehaviour>().Where(b => b.enabledCalled).ToList();
        }

        internal static void Disable(List<MonoBehaviour> list)
        {
            foreach (var b in list)
            {
                if (!b.enabledCalled) continue;
                b.enabledCalled = false;
                StopCoroutines(b);
                Send(b, "OnDisable");
            }
        }

        internal static void EnabledChanged(Behaviour c, bool value)
        {
            if (!(c is MonoBehaviour b)) return;
            if (value) Wake(b);
            else if (b.enabledCalled) { b.enabledCalled = false; Send(b, "OnDisable"); }
        }

        internal static void StopCoroutines(MonoBehaviour b)
        {
            foreach (var c in coroutines) if (c.owner == b) c.stopped = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Log("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Enter();
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        private static void Advance(Coroutine c)
        {
            if (c.stopped || c.owner == null || !c.owner.gameObject.activeInHierarchy) { c.done = true; return; }
            c.ready = null; c.atEndOfFrame = false;
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (!more) { c.done = true; return; }
            var y = c.routine.Current;
            c.readyFrame = Time.frameCount + 1;
            switch (y)
            {
                case null: break;
                case WaitForSeconds w: var until = Time.time + w.seconds; c.ready = () => Time.time >= until - 1e-4f; break;
                case WaitForEndOfFrame _: c.atEndOfFrame = true; c.readyFrame = Time.frameCount; break;
                case CustomYieldInstruction k: c.ready = () => !k.keepWaiting; break;
                case Coroutine other: c.ready = () => other.done; c.readyFrame = 0; break;
                case AsyncOperation op: c.ready = () => op.isDone; c.readyFrame = 0; break;
                case IEnumerator nested:
                    var child = StartCoroutine(c.owner, nested);
                    if (child != null) { c.ready = () => child.done; c.readyFrame = 0; }
                    break;
            }
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            for (int i = 0; i < coroutines.Count; i++)
            {
                var c = coroutines[i];
                if (c.done) continue;
                if (c.stopped || c.owner == null || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                if (c.atEndOfFrame != endOfFrame || Time.frameCount < c.readyFrame) continue;
                bool ok;
                try { ok = c.ready == null || c.ready(); }
                catch (Exception e) { Report(e); c.done = true; continue; }
                if (ok) Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        /// <summary>Adds a per-frame callback (tweens, animations); it is dropped when it returns false.</summary>
        public static void AddUpdater(Func<bool> step) { updaters.Add(step); }

        internal static void ScheduleDestroy(Object obj, float at) { toDestroy.Add(new KeyValuePair<Object, float>(obj, at)); }

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                var all = go.transform.SelfAndDescendants().ToList();
                Disable(ActiveBehaviours(go));
                foreach (var t in all)
                    foreach (var b in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                        if (b.awoken) Send(b, "OnDestroy");
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                foreach (var t in all)
                {
                    t.gameObject.destroyed = true;
                    foreach (var c in t.gameObject.components) c.destroyed = true;
                    GameObject.all.Remove(t.gameObject);
                }
                behaviours.RemoveAll(b => b.destroyed);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b)
                {
                    Disable(new List<MonoBehaviour> { b });
                    if (b.awoken) Send(b, "OnDestroy");
                    behaviours.Remove(b);
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        /// <summary>True while a web request of the scripts is in flight.</summary>
        public static bool Busy { get { lock (requests) { requests.RemoveAll(t => t.IsCompleted); return requests.Count > 0; } } }

        /// <summary>Runs one frame of simulated time.</summary>
        public static void Step()
        {
            Enter();
            Task[] pending;
            lock (requests) pending = requests.ToArray();
            // Unlike Unity, a frame does not begin until the pending web requests finish or ten
            // seconds pass, so their replies land between frames.
            if (pending.Length > 0) Task.WaitAll(pending, 10000);
            Time.frameCount++;
            // Every frame advances exactly FrameStep of simulated time, 1/30 s by default, so 30
            // Steps make one second; Unity measures real elapsed time instead.
            Time.deltaTime = FrameStep;
            Time.time += FrameStep;
            context.Drain();
            foreach (var b in behaviours.ToList())
                if (!b.started && b.isActiveAndEnabled && !b.destroyed) { b.started = true; Send(b, "Start"); }
            foreach (var b in behaviours.ToList())
                if (b.started && b.isActiveAndEnabled && !b.destroyed) Send(b, "Update");
            RunCoroutines(false);
            foreach (var u in updaters.ToList())
            {
                bool keep;
                try { keep = u(); } catch (Exception e) { Report(e); keep = false; }
                if (!keep) updaters.Remove(u);
            }
            context.Drain();
            RunCoroutines(true);
            Input.EndFrame();
            var due = toDestroy.Where(p => p.Value <= Time.time + 1e-4f).ToList();
            foreach (var p in due) { toDestroy.Remove(p); DestroyNow(p.Key); }
        }

        /// <summary>Runs frames for the given simulated seconds.</summary>
        public static void Run(float seconds)
        {
            var end = Time.time + seconds;
            while (Time.time < end - 1e-4f && !Quitting) Step();
        }

        /// <summary>Runs frames until no web request is in flight (bounded), then one simulated second more.</summary>
        public static void Settle()
        {
            for (int i = 0; i < 3000 && Busy && !Quitting; i++) Step();
            Run(1f);
        }

        internal static void Quit()
        {
            if (Quitting) return;
            foreach (var b in behaviours.ToList()) if (!b.destroyed) Send(b, "OnApplicationQuit");
            Quitting = true;
            PlayerPrefs.Save();
        }

        private sealed class LoopContext : SynchronizationContext
        {
            private readonly ConcurrentQueue<(SendOrPostCallback, object)> queue = new ConcurrentQueue<(SendOrPostCallback, object)>();
            public override void Post(SendOrPostCallback d, object state) { queue.Enqueue((d, state)); }
            /// <summary>
            /// Runs the callback at once on whatever thread calls it; Unity's context does that
            /// only on the main thread and otherwise queues the callback and blocks until the loop
            /// runs it.
            /// </summary>
            public override void Send(SendOrPostCallback d, object state) { d(state); }
            internal void Drain()
            {
                int n = queue.Count;
                while (n-- > 0 && queue.TryDequeue(out var item))
                {
                    try { item.Item1(item.Item2); } catch (Exception e) { Report(e); }
                }
            }
        }
    }
}
