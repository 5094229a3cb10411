// Stand-in for the Unity player loop: the host side that the example and the tests drive.
// It keeps the loaded objects, calls Awake/OnEnable/Start/Update/FixedUpdate/LateUpdate/OnDisable/
// OnDestroy through reflection as Unity does, runs coroutines on scaled or real time,
// delivers messages (trigger and collision contacts) with SendMessage, and loads scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>What a yield instruction waits on: the host asks it each frame.</summary>
    public interface IHostWait { bool keepWaiting { get; } }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction, IHostWait
    {
        readonly float until;
        /// <summary>
        /// The end time is fixed when the instance is constructed, so an instance that is cached
        /// and yielded again stops waiting at once. Unity instead counts the wait from each yield.
        /// </summary>
        public WaitForSeconds(float seconds) { until = Time.time + seconds; }
        public bool keepWaiting { get { return Time.time < until - 1e-5f; } }
    }

    public class WaitForSecondsRealtime : YieldInstruction, IHostWait
    {
        readonly float until;
        public WaitForSecondsRealtime(float seconds) { until = Time.realtimeSinceStartup + seconds; }
        public bool keepWaiting { get { return Time.realtimeSinceStartup < until - 1e-5f; } }
    }

    public abstract class CustomYieldInstruction : IEnumerator, IHostWait
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public static class Host
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<float, Action>> timers = new List<KeyValuePair<float, Action>>();
        static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
        static int building;
        static bool ticking, focused;
        static Action pendingLoad;

        /// <summary>The loaded objects (this scene's and the DontDestroyOnLoad ones), in creation order.</summary>
        public static IEnumerable<GameObject> Objects { get { return objects.Where(g => !g.destroyed).ToList(); } }

        /// <summary>Clears every object, coroutine and timer, and resets time: a fresh player.</summary>
        public static void Reset()
        {
            ThrowErrors = false;
            foreach (GameObject go in objects.Where(g => g.transform.parent == null).ToList()) DestroyNow(go);
            objects.Clear(); coroutines.Clear(); timers.Clear(); pendingAwake.Clear();
            building = 0; ticking = false; focused = false; pendingLoad = null;
            Time.Reset();
            SceneManagement.SceneManager.Reset();
            Input.Reset();
            DG.Tweening.DOTween.Tweens.Clear();
            global::AudioController.Reset();
        }

        /// <summary>Builds a scene: Awake and OnEnable of what <paramref name="fill"/> creates run after it, in creation order, as when Unity loads a scene.</summary>
        public static void Build(Action fill)
        {
            building++;
            try { fill(); }
            finally { building--; }
            if (building == 0) FlushAwake();
        }

        /// <summary>Runs one frame: FixedUpdate, Rigidbody velocities added to positions (no gravity), timers, OnApplicationFocus(true) on the app's first frame, Start, Update, coroutines, LateUpdate, then a pending scene load.</summary>
        public static void Tick(float deltaTime = 0.02f)
        {
            ticking = true;
            try
            {
                Time.Advance(deltaTime);
                // Each Tick runs FixedUpdate exactly once, whatever deltaTime is. Unity runs it
                // zero or more times a frame on a fixed step, whereas here a Tick of 0.1 still
                // gives one call.
                foreach (MonoBehaviour mb in Live()) Call(mb, "FixedUpdate", null);
                foreach (Rigidbody rb in objects.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components).OfType<Rigidbody>().ToList())
                    if (!rb.isKinematic) rb.transform.position += rb.velocity * Time.deltaTime;
                RunTimers();
                if (!focused) { focused = true; Broadcast("OnApplicationFocus", true); }
                foreach (MonoBehaviour mb in Live()) if (!mb.started) { mb.started = true; Call(mb, "Start", null); }
                foreach (MonoBehaviour mb in Live()) if (mb.started) Call(mb, "Update", null);
                Updated?.Invoke();
                RunCoroutines();
                foreach (MonoBehaviour mb in Live()) if (mb.started) Call(mb, "LateUpdate", null);
            }
            finally { ticking = false; Input.Reset(); }
            Action load = pendingLoad;
            pendingLoad = null;
            load?.Invoke();
        }

        /// <summary>Ticks for <paramref name="seconds"/> of game time.</summary>
        public static void Run(float seconds, float deltaTime = 0.02f)
        {
            float end = Time.unscaledTime + seconds;
            while (Time.unscaledTime < end - 1e-4f) Tick(deltaTime);
        }

        /// <summary>Ticks until <paramref name="done"/> holds, for at most <paramref name="maxSeconds"/> of wall-clock time (for web requests).</summary>
        public static bool RunUntil(Func<bool> done, float maxSeconds = 10f)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(maxSeconds);
            while (!done())
            {
                if (DateTime.UtcNow > end) return false;
                Tick();
                System.Threading.Thread.Sleep(1);
            }
            return true;
        }

        /// <summary>Delivers a message (OnTriggerEnter, OnCollisionEnter...) to every script of <paramref name="target"/>.</summary>
        public static void Send(GameObject target, string message, object argument)
        {
            target.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>Raises OnApplicationFocus / OnApplicationPause on every script.</summary>
        public static void Broadcast(string message, object argument)
        {
            foreach (MonoBehaviour mb in Live()) Call(mb, message, argument);
        }

        internal static void Register(GameObject go) { objects.Add(go); }
        internal static void Unregister(GameObject go) { objects.Remove(go); }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour mb && c.gameObject.activeInHierarchy) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (building > 0) { if (!pendingAwake.Contains(mb)) pendingAwake.Add(mb); return; }
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake", null); }
            if (mb.enabled && !mb.enabledCalled && !mb.destroyed && mb.gameObject.activeInHierarchy) { mb.enabledCalled = true; Call(mb, "OnEnable", null); }
        }

        static void FlushAwake()
        {
            List<MonoBehaviour> list = pendingAwake.ToList();
            pendingAwake.Clear();
            foreach (MonoBehaviour mb in list) if (!mb.awoken && !mb.destroyed && mb.gameObject.activeInHierarchy) { mb.awoken = true; Call(mb, "Awake", null); }
            foreach (MonoBehaviour mb in list) if (!mb.destroyed) Wake(mb);
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (was == now) return;
            List<MonoBehaviour> all = go.GetComponentsInChildren<MonoBehaviour>(true).Where(m => m.gameObject.activeInHierarchy == now).ToList();
            foreach (MonoBehaviour mb in all)
            {
                if (now) Wake(mb);
                else
                {
                    coroutines.RemoveAll(c => c.owner == mb);
                    if (mb.enabledCalled) { mb.enabledCalled = false; Call(mb, "OnDisable", null); }
                }
            }
            if (now && building == 0) FlushAwake();
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) Wake(mb);
            else if (mb.enabledCalled) { mb.enabledCalled = false; Call(mb, "OnDisable", null); }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (Transform t in go.transform.children.ToList()) DestroyNow(t.gameObject);
                // Every script of the object is disabled before any of its components goes, as in Unity.
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().Where(m => m.enabledCalled).ToList()) { mb.enabledCalled = false; Call(mb, "OnDisable", null); }
                foreach (Component c in go.components.ToList()) DestroyComponent(c);
                go.destroyed = true;
                go.transform.SetParentSilently(null);
                objects.Remove(go);
            }
            else if (obj is Transform tr) DestroyNow(tr.gameObject);
            else if (obj is Component c) { DestroyComponent(c); c.gameObject.components.Remove(c); }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.enabledCalled) { mb.enabledCalled = false; Call(mb, "OnDisable", null); }
                if (mb.awoken) Call(mb, "OnDestroy", null);
                coroutines.RemoveAll(x => x.owner == mb);
            }
            c.destroyed = true;
        }

        /// <summary>Unloads every object not kept with DontDestroyOnLoad (scene change).</summary>
        internal static void UnloadScene()
        {
            foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.dontDestroy).ToList()) DestroyNow(go);
        }

        internal static void Load(Action load)
        {
            focused = true; // a loaded scene comes after the app's start
            if (ticking) pendingLoad = load;
            else load();
        }

        internal static void After(float seconds, Action action) { timers.Add(new KeyValuePair<float, Action>(Time.time + seconds, action)); }

        static List<MonoBehaviour> Live()
        {
            return objects.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>()
                .Where(m => m.enabled && !m.destroyed && m.awoken).ToList();
        }

        static void RunTimers()
        {
            foreach (KeyValuePair<float, Action> t in timers.Where(t => t.Key <= Time.time + 1e-5f).ToList()) { timers.Remove(t); t.Value(); }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { routine = routine, owner = owner };
            // A coroutine started on a destroyed or inactive owner is silently marked done and
            // never runs. Unity logs an error when a coroutine is started on an inactive game
            // object.
            if (owner.destroyed || !owner.gameObject.activeInHierarchy) { c.done = true; return c; }
            Step(c);
            if (!c.done) coroutines.Add(c);
            return c;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done || !coroutines.Contains(c)) continue;
                if (Waiting(c.waiting)) continue;
                Step(c);
                if (c.done) coroutines.Remove(c);
            }
        }

        static bool Waiting(object w)
        {
            if (w is IHostWait h) return h.keepWaiting;
            if (w is Coroutine co) return !co.done;
            return false;
        }

        static void Step(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { c.done = true; Debug.LogException(Unwrap(e)); return; }
            if (!more) { c.done = true; return; }
            object y = c.routine.Current;
            if (y is IEnumerator nested && !(y is IHostWait)) y = StartCoroutine(c.owner, nested);
            c.waiting = y;
        }

        static Exception Unwrap(Exception e) { return e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e; }

        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= Math.Max(args, 1))
                    .OrderBy(x => Math.Abs(x.GetParameters().Length - args)).FirstOrDefault();
                if (m != null) return m;
            }
            return null;
        }

        /// <summary>Calls a message method by name, as Unity does; exceptions are logged, as in the player.</summary>
        internal static void Call(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, arg == null ? 0 : 1);
            if (m == null) return;
            object[] a = m.GetParameters().Length == 0 ? new object[0] : new[] { arg };
            try
            {
                object r = m.Invoke(mb, a);
                if (r is IEnumerator e) StartCoroutine(mb, e);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(Unwrap(e));
                if (ThrowErrors) throw Unwrap(e);
            }
        }

        /// <summary>Raised each frame after Update (the tween plug-in steps its tweens there).</summary>
        internal static event Action Updated;

        /// <summary>When true (tests), an exception in a script's message is thrown to the host instead of only logged.</summary>
        public static bool ThrowErrors;

        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (!(original is GameObject) && !(original is Component)) return original.ShallowCopy();
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<Component> added = new List<Component>();
            GameObject copy = null;
            Build(() =>
            {
                copy = CopyTree(src, map, added);
                foreach (Component c in added) Remap(c, map);
                if (parent != null) copy.transform.SetParent(parent, false);
                if (position.HasValue) copy.transform.position = position.Value;
                if (rotation.HasValue) copy.transform.rotation = rotation.Value;
                foreach (Component c in added) if (c is MonoBehaviour mb) Added(mb);
            });
            return original is GameObject ? copy : map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, List<Component> added)
        {
            GameObject go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes) { tag = src.tag, active = src.active };
            go.name = src.name + (map.Count == 0 ? "(Clone)" : "");
            map[src] = go;
            Transform t = go.transform;
            t.localPosition = src.transform.localPosition; t.localRotation = src.transform.localRotation; t.localScale = src.transform.localScale;
            map[src.transform] = t;
            foreach (Component c in src.components.Skip(1))
            {
                Component n = (Component)c.ShallowCopy();
                n.destroyed = false;
                if (n is MonoBehaviour mb) { mb.awoken = false; mb.started = false; mb.enabledCalled = false; }
                go.AddInternal(n);
                map[c] = n;
                added.Add(n);
            }
            foreach (Transform child in src.transform.children.ToList())
            {
                GameObject childCopy = CopyTree(child.gameObject, map, added);
                childCopy.transform._parent = t;
                t.children.Add(childCopy.transform);
            }
            return go;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type type = c.GetType(); type != null && type != typeof(Component); type = type.BaseType)
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v is Object o && map.TryGetValue(o, out Object n)) f.SetValue(c, n);
                    else if (v is IList list && f.FieldType.IsGenericType && !f.IsInitOnly)
                    {
                        IList l2 = (IList)Activator.CreateInstance(f.FieldType);
                        foreach (object item in list) l2.Add(item is Object io && map.TryGetValue(io, out Object ni) ? ni : item);
                        f.SetValue(c, l2);
                    }
                    else if (v is Array arr && arr.Rank == 1)
                    {
                        Array a2 = (Array)arr.Clone();
                        for (int i = 0; i < a2.Length; i++) if (a2.GetValue(i) is Object ao && map.TryGetValue(ao, out Object na)) a2.SetValue(na, i);
                        f.SetValue(c, a2);
                    }
                }
        }
    }
}
