// Stand-in for Unity's player loop and scene: the host builds the scene between BeginLoad and
// EndLoad (Awake/OnEnable then run in creation order), then calls Tick once a frame: Start, Update,
// coroutines, Invoke, tweens, LateUpdate, end-of-frame coroutines and Destroy, on simulated time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal class Invocation
        {
            public string Method;
            public float Due;
            public float Repeat;
        }

        class Pending
        {
            public Object Target;
            public float Due;
        }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Pending> toDestroy = new List<Pending>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static bool loading;

        /// <summary>
        /// Every exception caught from a message, a coroutine step or a dispatched callback is kept
        /// here until Reset, as well as being logged.
        /// </summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        public static void BeginLoad()
        {
            loading = true;
        }

        public static void EndLoad()
        {
            loading = false;
            // Objects wake in the order they were created, and each object's components in their
            // own order, whereas Unity promises no Awake order across objects.
            foreach (GameObject go in objects.ToList())
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.components.ToList())
                    {
                        Awaken(c);
                    }
                }
            }
        }

        public static GameObject CreatePrefab(string name)
        {
            var go = new GameObject(name);
            go.prefab = true;
            return go;
        }

        public static void Reset()
        {
            // The previous run's objects go as Unity tears a scene down (OnDisable, OnDestroy).
            foreach (GameObject go in objects.ToList())
            {
                if (!go.destroyed && go.transform.parent == null)
                {
                    DestroyNow(go);
                }
            }
            objects.Clear();
            toDestroy.Clear();
            Exceptions.Clear();
            Time.Reset();
            Random.Reset();
            Dispatcher.Clear();
            Input.Reset();
            PlayerPrefs.Reload();
            DG.Tweening.DOTween.Clear();
        }

        public static IEnumerable<GameObject> AllObjects()
        {
            return objects.Where(go => !go.destroyed && go.InScene).ToList();
        }

        internal static IEnumerable<Object> FindAll(Type type)
        {
            foreach (GameObject go in AllObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                }
                foreach (Component c in go.components.ToList())
                {
                    if (!c.destroyed && type.IsInstanceOfType(c))
                    {
                        yield return c;
                    }
                }
            }
        }

        public static bool Matches(GameObject go, string path)
        {
            Transform t = go.transform;
            string[] parts = path.Trim('/').Split('/');
            // Names are compared from the object upward, so a path matches on its last parts, and
            // a leading slash makes the walk end at a root: A/B/C matches X/A/B/C, but /A/B/C does
            // not.
            for (int i = parts.Length - 1; i >= 0; i--)
            {
                if (t == null || t.name != parts[i])
                {
                    return false;
                }
                t = t.parent;
            }
            return !path.StartsWith("/") || t == null;
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static void Added(Component c)
        {
            if (!loading && c.gameObject.activeInHierarchy)
            {
                Awaken(c);
            }
        }

        internal static void OnInstantiated(GameObject go)
        {
            if (go.activeInHierarchy)
            {
                Activated(go);
            }
        }

        static void Awaken(Component c)
        {
            if (c.awoken || c.destroyed)
            {
                return;
            }
            c.awoken = true;
            if (c is MonoBehaviour mb)
            {
                Send(mb, "Awake");
                if (mb.enabled && mb.gameObject.activeInHierarchy && !mb.destroyed)
                {
                    Send(mb, "OnEnable");
                }
                // Unity sends every behaviour OnApplicationPause(false) as it initializes.
                if (!mb.destroyed)
                {
                    Send(mb, "OnApplicationPause", false);
                }
            }
        }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToList())
            {
                foreach (GameObject g in Tree(child.gameObject))
                {
                    yield return g;
                }
            }
        }

        internal static void Activated(GameObject go)
        {
            if (loading)
            {
                return;
            }
            foreach (GameObject g in Tree(go).ToList())
            {
                if (!g.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in g.components.ToList())
                {
                    if (!c.awoken)
                    {
                        Awaken(c);
                    }
                    else if (c is MonoBehaviour mb && mb.enabled)
                    {
                        Send(mb, "OnEnable");
                    }
                }
            }
        }

        internal static void Deactivated(GameObject go)
        {
            foreach (GameObject g in Tree(go).ToList())
            {
                if (g != go && !g.activeSelf)
                {
                    continue;
                }
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                {
                    StopCoroutines(mb);
                    if (mb.awoken && mb.enabled)
                    {
                        Send(mb, "OnDisable");
                    }
                }
            }
        }

        internal static void Reparented(GameObject go, bool wasActive)
        {
            bool isActive = go.activeInHierarchy;
            if (wasActive && !isActive)
            {
                Deactivated(go);
            }
            else if (!wasActive && isActive)
            {
                Activated(go);
            }
        }

        static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine c in mb.coroutines)
            {
                c.done = true;
            }
            mb.coroutines.Clear();
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            toDestroy.Add(new Pending { Target = obj, Due = Time.time + t });
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy)
                {
                    Deactivated(go);
                }
                foreach (GameObject g in Tree(go).ToList())
                {
                    foreach (Component c in g.components.ToList())
                    {
                        DestroyComponent(c, false);
                    }
                    g.destroyed = true;
                }
                go.transform.parentValue?.children.Remove(go.transform);
                go.transform.parentValue = null;
                objects.RemoveAll(o => o.destroyed);
            }
            else if (obj is Component c)
            {
                DestroyComponent(c, true);
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void DestroyComponent(Component c, bool alone)
        {
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb);
                mb.invokes.Clear();
                if (alone && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy)
                {
                    Send(mb, "OnDisable");
                }
                if (mb.awoken)
                {
                    Send(mb, "OnDestroy");
                }
            }
            c.destroyed = true;
        }

        static MethodInfo Find(Type type, string name, int args)
        {
            var key = (type, name, args);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                // The search stops below MonoBehaviour and matches only the name and the parameter
                // count, not the parameter types.
                for (Type t = type; t != null && method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args && !m.ContainsGenericParameters);
                }
                methods[key] = method;
            }
            return method;
        }

        internal static bool Has(MonoBehaviour mb, string name)
        {
            return Find(mb.GetType(), name, 0) != null;
        }

        public static void Send(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo method = Find(mb.GetType(), name, args.Length);
            if (method == null)
            {
                return;
            }
            object result = Invoke(mb, method, args);
            // Any message that returns IEnumerator is run as a coroutine, even Awake, which Unity
            // does not let act as one.
            if (result is IEnumerator routine && mb.gameObject.activeInHierarchy)
            {
                mb.StartCoroutine(routine);
            }
        }

        internal static object Call(MonoBehaviour mb, string name)
        {
            MethodInfo method = Find(mb.GetType(), name, 0);
            if (method == null)
            {
                Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + name + " couldn't be called.");
                return null;
            }
            return Invoke(mb, method, new object[0]);
        }

        static object Invoke(MonoBehaviour mb, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
                return null;
            }
        }

        public static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        internal static void Step(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e);
                    c.done = true;
                    break;
                }
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0)
                    {
                        c.done = true;
                    }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    // A nested IEnumerator runs on the same stack rather than as its own
                    // coroutine, so when it ends the outer routine goes on at once, in the same
                    // frame.
                    c.stack.Push(nested);
                    continue;
                }
                if (y is WaitForSeconds w)
                {
                    y = new WaitUntilTime { Until = Time.time + w.seconds };
                }
                c.waitingOn = y;
                c.yieldFrame = Time.frameCount;
                return;
            }
            c.owner.coroutines.Remove(c);
        }

        class WaitUntilTime
        {
            public float Until;
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            object y = c.waitingOn;
            if (y is WaitForEndOfFrame)
            {
                return endOfFrame;
            }
            // Apart from WaitForEndOfFrame, nothing resumes in the frame it yielded in, and only
            // WaitForEndOfFrame resumes in the end-of-frame pass.
            if (endOfFrame || c.yieldFrame >= Time.frameCount)
            {
                return false;
            }
            switch (y)
            {
                case WaitUntilTime t:
                    return Time.time >= t.Until;
                case Coroutine other:
                    return other.done;
                case WWW www:
                    return www.isDone;
                default:
                    return true;
            }
        }

        static void RunCoroutines(List<MonoBehaviour> behaviours, bool endOfFrame)
        {
            foreach (MonoBehaviour mb in behaviours)
            {
                foreach (Coroutine c in mb.coroutines.ToList())
                {
                    if (!c.done && Ready(c, endOfFrame))
                    {
                        Step(c);
                    }
                }
            }
        }

        static void RunInvokes(List<MonoBehaviour> behaviours)
        {
            foreach (MonoBehaviour mb in behaviours)
            {
                foreach (Invocation i in mb.invokes.ToList())
                {
                    if (mb.destroyed || Time.time < i.Due || !mb.invokes.Contains(i))
                    {
                        continue;
                    }
                    if (i.Repeat >= 0f)
                    {
                        // Each invocation fires at most once per Tick because the list is copied
                        // first, and a rate below the frame step still moves on by one frame: 0.01
                        // at 30 fps fires every Tick.
                        i.Due += Math.Max(i.Repeat, Time.deltaTime);
                    }
                    else
                    {
                        mb.invokes.Remove(i);
                    }
                    Call(mb, i.Method);
                }
            }
        }

        static List<MonoBehaviour> Live()
        {
            var live = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToList())
            {
                if (go.destroyed || !go.InScene)
                {
                    continue;
                }
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
                    {
                        live.Add(mb);
                    }
                }
            }
            return live;
        }

        static void Each(List<MonoBehaviour> behaviours, string message)
        {
            foreach (MonoBehaviour mb in behaviours)
            {
                if (!mb.destroyed && mb.enabled && mb.started && mb.gameObject.activeInHierarchy && Has(mb, message))
                {
                    Send(mb, message);
                }
            }
        }

        public static void Tick()
        {
            // Every frame gets the same step, 1/targetFrameRate, or 1/30 second when no rate is
            // set, not the real time between frames.
            int rate = Application.targetFrameRate > 0 ? Application.targetFrameRate : 30;
            Time.Advance(1f / rate);
            Dispatcher.Run();
            // The list is taken once, so a behaviour woken during this frame gets Start and Update
            // only from the next Tick; end-of-frame coroutines use a fresh list.
            List<MonoBehaviour> live = Live();
            foreach (MonoBehaviour mb in live)
            {
                if (!mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
            Each(live, "Update");
            RunCoroutines(live, false);
            RunInvokes(live);
            DG.Tweening.DOTween.Update(Time.deltaTime);
            Each(live, "LateUpdate");
            RunCoroutines(Live(), true);
            Input.EndFrame();
            // A delayed Destroy runs after the frame, on the first Tick whose time has reached its
            // due time.
            foreach (Pending p in toDestroy.ToList())
            {
                if (Time.time >= p.Due)
                {
                    toDestroy.Remove(p);
                    DestroyNow(p.Target);
                }
            }
        }

        public static void SendToAll(string message, params object[] args)
        {
            foreach (MonoBehaviour mb in Live())
            {
                if (mb.gameObject.activeInHierarchy && !mb.destroyed)
                {
                    Send(mb, message, args);
                }
            }
        }
    }
}
