// Stand-in for Unity's engine (UnityEngine): the host's side of the engine, which Unity itself
// would be. It holds the scene, runs the frame loop (Awake, Start, FixedUpdate, Update, coroutines,
// LateUpdate, OnGUI, OnRenderImage), destroys objects at the end of the frame and loads levels.
// The example and the tests build a scene with it, as a scene file would, then run frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(Object obj, float time)> doomed = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> callbacks = new Dictionary<(Type, string), MethodInfo>();
        static float fixedTime;
        internal static int suspendAwake;

        /// <summary>Real seconds a frame lasts.</summary>
        public static float FrameSeconds = 1f / 60f;

        public static bool Running { get; private set; }

        /// <summary>Builders of the levels that Application.LoadLevel loads, by index.</summary>
        public static readonly Dictionary<int, Action> Levels = new Dictionary<int, Action>();

        /// <summary>Exceptions that the scripts threw; Unity logs them and goes on, and so does this.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>A prefab: an object kept out of the running scene, to be copied by Instantiate.</summary>
        public static GameObject Prefab(string name) { return new GameObject(name) { isPrefab = true }; }

        /// <summary>Empties the scene and sets the clocks, input and settings back, as a new run of the game.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear();
            doomed.Clear();
            Levels.Clear();
            Errors.Clear();
            Running = false;
            suspendAwake = 0;
            fixedTime = 0;
            Time.time = Time.deltaTime = Time.realtimeSinceStartup = Time.levelLoadTime = 0;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            Time.fixedDeltaTime = 0.02f;
            Application.loadedLevel = 0;
            Application.pendingLevel = null;
            Input.Reset();
            PlayerPrefs.DeleteAll();
            Physics.Reset();
            GUI.Drawn.Clear();
            GUI.color = Color.white;
            GUI.depth = 0;
            Random.seed = 0;
        }

        /// <summary>Starts the scene as a loaded level starts: Awake and OnEnable for what it holds.</summary>
        public static void Start()
        {
            Running = true;
            AwakeAll();
        }

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 1e-4f; t += FrameSeconds) Frame();
        }

        public static void Frame()
        {
            if (!Running) Start();
            float real = FrameSeconds;
            Time.realtimeSinceStartup += real;
            Time.frameCount++;
            float now = Time.time + real * Time.timeScale;
            // No cap applies here, so a large timeScale runs as many FixedUpdate calls as the
            // scaled time needs; Unity caps a frame's time step at Time.maximumDeltaTime, which
            // bounds these calls.
            while (Time.fixedDeltaTime > 0 && fixedTime + Time.fixedDeltaTime <= now + 1e-5f)
            {
                fixedTime += Time.fixedDeltaTime;
                Time.time = fixedTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Each("FixedUpdate");
                Physics.UpdateTriggers();
            }
            Time.deltaTime = real * Time.timeScale;
            Time.time = now;
            Each("Update");
            foreach (MonoBehaviour mb in Behaviours())
                foreach (Coroutine co in mb.routines.ToArray()) co.Resume();
            foreach (GameObject go in SceneObjects())
                foreach (Component c in go.components.ToArray())
                {
                    if (c is Animator animator && animator.enabled) animator.Advance(Time.deltaTime);
                    else if (c is Animation animation && animation.enabled) animation.Advance(Time.deltaTime);
                    else if (c is AudioSource source) source.Advance(real);
                }
            Each("LateUpdate");
            GUI.Drawn.Clear();
            // OnGUI runs once a frame here; Unity calls it once for each GUI event, at least for
            // layout and repaint, so code that counts OnGUI calls sees fewer here.
            Each("OnGUI");
            foreach (GameObject go in SceneObjects())
            {
                Camera cam = go.GetComponent<Camera>();
                if (cam == null || !cam.enabled) continue;
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && mb.enabled && mb.started)
                        Call(mb, "OnRenderImage", new RenderTexture(Screen.width, Screen.height, 0), new RenderTexture(Screen.width, Screen.height, 0));
            }
            EndOfFrame();
        }

        static void EndOfFrame()
        {
            foreach (var entry in doomed.ToArray())
                if (entry.time <= Time.time)
                {
                    doomed.Remove(entry);
                    DestroyNow(entry.obj);
                }
            if (Application.pendingLevel is int level)
            {
                Application.pendingLevel = null;
                LoadLevel(level);
            }
            Input.EndFrame();
        }

        static void LoadLevel(int level)
        {
            foreach (GameObject go in objects.ToArray())
                if (ReferenceEquals(go.transform.parent, null) && !go.persistent && !go.isPrefab) DestroyNow(go);
            Application.loadedLevel = level;
            Time.levelLoadTime = Time.time;
            if (Levels.TryGetValue(level, out Action build))
            {
                suspendAwake++;
                try { build(); }
                finally { suspendAwake--; }
            }
            AwakeAll();
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        /// <summary>The active objects of the running scene, in the order they were made.</summary>
        internal static List<GameObject> SceneObjects() { return objects.FindAll(go => go.activeInHierarchy); }

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in SceneObjects())
                foreach (Component c in go.components)
                    if (c is MonoBehaviour mb) list.Add(mb);
            return list;
        }

        static void AwakeAll()
        {
            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy) Activated(go);
        }

        /// <summary>Awake and OnEnable for the scripts of an object (and its children) that just came into the running scene.</summary>
        internal static void Activated(GameObject go, bool reactivated = false)
        {
            if (!Running || suspendAwake > 0) return;
            foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>())
            {
                if (mb.destroyed || !mb.gameObject.activeInHierarchy) continue;
                bool fresh = !mb.awoken;
                if (fresh)
                {
                    mb.awoken = true;
                    Call(mb, "Awake");
                }
                if ((fresh || reactivated) && mb.enabled && !mb.destroyed) Call(mb, "OnEnable");
            }
        }

        internal static void Deactivated(GameObject go)
        {
            foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true))
            {
                mb.routines.Clear();
                if (mb.awoken && mb.enabled) Call(mb, "OnDisable");
            }
        }

        static void Each(string method)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.destroyed || !mb.awoken || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
                if (!mb.started)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
                if (!mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, method);
            }
        }

        internal static void Call(MonoBehaviour mb, string method, params object[] args)
        {
            Type type = mb.GetType();
            if (!callbacks.TryGetValue((type, method), out MethodInfo m))
            {
                m = null;
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                        x => x.Name == method && x.GetParameters().Length == args.Length);
                callbacks[(type, method)] = m;
            }
            if (m != null) Invoke(mb, m, args.Length == 0 ? null : args);
        }

        /// <summary>The method that a message of this name and value reaches: one taking the value, else one taking nothing.</summary>
        internal static MethodInfo FindMessage(Type type, string name, object value)
        {
            MethodInfo none = null;
            for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ConvertArgument(value, ps[0].ParameterType) != null)) return m;
                    if (ps.Length == 0 && none == null) none = m;
                }
            return none;
        }

        internal static object ConvertArgument(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            if (value is IConvertible && type.IsPrimitive) return Convert.ChangeType(value, type);
            return null;
        }

        internal static void Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                if (m.Invoke(mb, args) is IEnumerator routine) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        internal static void Report(Exception e)
        {
            Errors.Add(e);
            Console.WriteLine("Exception: " + e);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (!ReferenceEquals(obj, null)) doomed.Add((obj, Time.time + delay));
        }

        /// <summary>
        /// Destroying runs neither OnDisable nor OnDestroy on the scripts, which Unity calls when
        /// it destroys them; here only the coroutines are dropped and the objects flagged and
        /// removed.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour mb) mb.routines.Clear();
                    c.destroyed = true;
                }
                go.destroyed = true;
                go.transform.SetParent(null, false);
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                // A Transform is silently kept here; Unity logs an error that the Transform can't
                // be destroyed and that the game object should be destroyed instead.
                if (c is Transform) return;
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }
    }
}
