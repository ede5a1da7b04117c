// Stand-in for Unity's player loop: the message order (Awake, OnEnable, Start, OnTriggerEnter, Update, LateUpdate, OnGUI,
// OnDisable), Invoke, coroutines, trigger contacts and end-of-frame destruction. Not Unity: a plain replacement that
// the text player and the tests drive one frame at a time through RunFrame.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal struct Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float at;
        }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<KeyValuePair<Rect, string>> guiLabels = new List<KeyValuePair<Rect, string>>();
        internal static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>The labels OnGUI drew in the last frame.</summary>
        public static IReadOnlyList<KeyValuePair<Rect, string>> GuiLabels => guiLabels;

        /// <summary>True once the game has called Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Every object of the running scenes, parents before children, in hierarchy order.</summary>
        public static List<GameObject> AllObjects()
        {
            var list = new List<GameObject>();
            foreach (GameObject root in roots.ToArray()) Collect(root.transform, list);
            return list;
        }

        static void Collect(Transform t, List<GameObject> list)
        {
            if (t.destroyed) return;
            list.Add(t.gameObject);
            foreach (Transform c in t.children) Collect(c, list);
        }

        /// <summary>Runs one frame: the given keys are down (and held) in it, and deltaTime seconds pass.</summary>
        public static void RunFrame(float deltaTime, params KeyCode[] keys)
        {
            Time.frameCount++;
            Input.SetFrame(keys);
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += deltaTime;

            foreach (Behaviour b in Behaviours())
                if (!b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            Physics.Step();
            SendToStarted("Update");
            RunInvokes();
            RunCoroutines();
            SendToStarted("LateUpdate");
            guiLabels.Clear();
            SendToStarted("OnGUI");

            SceneManagement.SceneManager.Advance();
            FlushDestroyed();
        }

        /// <summary>Sends a per-frame message to every active, enabled behaviour whose Start has run.</summary>
        static void SendToStarted(string message)
        {
            foreach (Behaviour b in Behaviours())
                if (b.started && b.isActiveAndEnabled) Call(b, message);
        }

        static List<Behaviour> Behaviours()
        {
            var list = new List<Behaviour>();
            foreach (GameObject go in AllObjects())
                foreach (Component c in go.components)
                    if (c is Behaviour b) list.Add(b);
            return list;
        }

        static void RunInvokes()
        {
            foreach (Invocation inv in invokes.ToArray())
            {
                if (inv.at > Time.time || !invokes.Contains(inv)) continue;
                invokes.Remove(inv);
                if (!inv.owner.destroyed) Call(inv.owner, inv.method);
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || c.owner.destroyed) { c.done = true; continue; }
                if (c.steppedFrame == Time.frameCount) continue;
                bool ready = c.wait switch
                {
                    WaitForSeconds _ => Time.time >= c.resumeAt,
                    AsyncOperation op => op.isDone,
                    _ => true
                };
                if (ready) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void Step(Coroutine c)
        {
            c.steppedFrame = Time.frameCount;
            try
            {
                if (!c.routine.MoveNext()) { c.done = true; return; }
            }
            catch (Exception e)
            {
                c.done = true;
                Debug.LogException(e);
                return;
            }
            c.wait = c.routine.Current;
            if (c.wait is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
        }

        /// <summary>Calls a message by name (private ones too); an exception is logged and the frame goes on.</summary>
        internal static void Call(Behaviour target, string name, object arg = null)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                    foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (candidate.Name == name && candidate.GetParameters().Length <= 1) { m = candidate; break; }
                methods[(type, name)] = m;
            }
            if (m == null) return;
            try
            {
                m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        /// <summary>Sends Awake and OnEnable/OnDisable down the tree of go as its objects become active or inactive.</summary>
        internal static void Refresh(GameObject go)
        {
            if (go.isAsset || go.destroyed) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is Behaviour b) || b.destroyed) continue;
                if (go.activeInHierarchy && !b.awoken)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
                bool want = go.activeInHierarchy && b.enabled && !b.destroyed;
                if (want && !b.enableCalled)
                {
                    b.enableCalled = true;
                    Call(b, "OnEnable");
                }
                else if (!want && b.enableCalled)
                {
                    b.enableCalled = false;
                    // Here a behaviour's coroutines end when that behaviour is merely disabled. In
                    // Unity, disabling a behaviour leaves its coroutines running; only
                    // deactivating the GameObject or destroying the behaviour stops them.
                    coroutines.ForEach(co => { if (co.owner == (object)b) co.done = true; });
                    Call(b, "OnDisable");
                }
            }
            foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject);
        }

        static void FlushDestroyed()
        {
            foreach (Object obj in destroyQueue.ToArray())
            {
                if (obj.destroyed) continue;
                // Here a queued Transform is skipped without a word, unlike Unity, which logs an
                // error when a Transform component is destroyed.
                if (obj is GameObject go) DestroyTree(go);
                else if (obj is Component c && !(c is Transform))
                {
                    if (c is Behaviour b && b.enableCalled) { b.enableCalled = false; Call(b, "OnDisable"); }
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
            }
            destroyQueue.Clear();
        }

        /// <summary>
        /// Destroyed behaviours only get OnDisable (through Refresh) in this stub and never receive
        /// OnDestroy. Unity sends OnDestroy to each of them.
        /// </summary>
        internal static void DestroyTree(GameObject go)
        {
            if (go.destroyed) return;
            go.activeFlag = false;
            Refresh(go);
            Transform t = go.transform;
            if (t.parentT != null) t.parentT.children.Remove(t);
            else roots.Remove(go);
            MarkDestroyed(t);
        }

        static void MarkDestroyed(Transform t)
        {
            t.gameObject.destroyed = true;
            foreach (Component c in t.gameObject.components) c.destroyed = true;
            foreach (Transform c in t.children) MarkDestroyed(c);
        }

        /// <summary>Destroys every object and forgets all pending work, as at a fresh start of the player.</summary>
        internal static void Reset()
        {
            foreach (GameObject go in roots.ToArray()) DestroyTree(go);
            roots.Clear();
            destroyQueue.Clear();
            invokes.Clear();
            coroutines.Clear();
            contacts.Clear();
            guiLabels.Clear();
            Time.timeScale = 1f;
            Time.time = Time.unscaledTime = 0f;
            Time.frameCount = 0;
            QuitRequested = false;
            EventSystems.EventSystem.current = null;
            SceneManagement.SceneManager.Reset();
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float time { get; internal set; }
        internal static float unscaledTime;
        internal static int frameCount;
    }

    public enum KeyCode
    {
        /// <summary>
        /// In this stub only these keys exist, numbered in declaration order. Unity's KeyCode has
        /// far more members, and its values differ from these.
        /// </summary>
        None, Return, Escape, UpArrow, DownArrow, LeftArrow, RightArrow, W, A, S, D
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        internal static void SetFrame(KeyCode[] keys)
        {
            down.Clear();
            foreach (KeyCode k in keys) down.Add(k);
        }

        /// <summary>
        /// Here GetKeyDown and GetKey are the same test: a key counts as down for every frame that
        /// lists it in RunFrame. In Unity, GetKeyDown is true only in the frame the key goes down,
        /// and GetKey stays true while it is held.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKey(KeyCode key) => down.Contains(key);
        /// <summary>
        /// In this stub no mouse button is ever released and the pointer always sits at the origin,
        /// unlike Unity, which reports the real mouse.
        /// </summary>
        public static bool GetMouseButtonUp(int button) => false;
        public static Vector3 mousePosition => Vector3.zero;
    }
}
