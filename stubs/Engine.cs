// Stand-in for the Unity engine's own part: the loop that builds scenes and calls the scripts'
// Awake, OnEnable, Start, Update and OnApplicationQuit (found by name, public or not), moves
// coroutines on, takes key presses and loads scenes. The host program (example/) registers the
// scene builders and drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float wait;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        static bool building, inFrame;
        static int? pending;

        public static int loadedLevel { get; private set; } = -1;
        public static IReadOnlyDictionary<string, object> Prefs { get { return PlayerPrefs.values; } }

        // The objects that are not destroyed, active or not, in the order they were made.
        public static List<GameObject> Objects() { return objects.ToList(); }

        // A fresh start: no objects, scenes or saved values.
        public static void Reset()
        {
            foreach (GameObject g in objects.ToList()) Destroy(g);
            keys.Clear(); routines.Clear(); scenes.Clear(); PlayerPrefs.values.Clear();
            Time.timeScale = 1; AudioListener.volume = 1; pending = null; loadedLevel = -1;
        }

        public static void AddScene(int buildIndex, string name, Action build) { scenes[buildIndex] = (name, build); }

        public static void Load(string name) { Load(scenes.First(s => s.Value.name == name).Key); }

        // Inside a frame the load waits for the frame's end.
        public static void Load(int buildIndex)
        {
            if (!scenes.ContainsKey(buildIndex)) throw new ArgumentException("No scene with build index " + buildIndex);
            // Outside a frame the scene is loaded at once, unlike Unity, where LoadScene never
            // loads before the next frame.
            if (inFrame) { pending = buildIndex; return; }
            foreach (GameObject g in objects.Where(g => !Root(g).kept).ToList()) Destroy(g);
            loadedLevel = buildIndex;
            building = true;
            try { scenes[buildIndex].build(); } finally { building = false; }
            foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToList()) Wake(g);
        }

        public static void Press(KeyCode key) { keys.Add(key); }

        public static void Frame(float seconds)
        {
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            inFrame = true;
            try
            {
                List<MonoBehaviour> scripts = Object.FindObjectsOfType<MonoBehaviour>().ToList();
                foreach (MonoBehaviour m in scripts.Where(m => !m.started))
                    if (Running(m)) { m.started = true; Call(m, "Start"); }
                foreach (MonoBehaviour m in scripts)
                    if (Running(m)) Call(m, "Update");
                foreach (Routine r in routines.ToList())
                {
                    // Only destruction of its owner stops a coroutine here, unlike Unity, where
                    // deactivating the owner's object also stops it.
                    if (r.owner.destroyed) routines.Remove(r);
                    else if ((r.wait -= Time.deltaTime) <= 0) Step(r);
                }
            }
            finally { inFrame = false; keys.Clear(); }
            if (pending != null) { int index = pending.Value; pending = null; Load(index); }
        }

        public static void Quit()
        {
            foreach (MonoBehaviour m in Object.FindObjectsOfType<MonoBehaviour>()) Call(m, "OnApplicationQuit");
        }

        static bool Running(MonoBehaviour m) { return !m.destroyed && m.enabled && m.gameObject.activeInHierarchy; }

        internal static GameObject Root(GameObject g) { return g.transform.parent == null ? g : Root(g.transform.parent.gameObject); }

        // Awake the first time, then OnEnable, for each script of an object that has become active.
        internal static void Wake(GameObject g)
        {
            if (building || !g.activeInHierarchy) return;
            foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (!m.awoken) { m.awoken = true; Call(m, "Awake"); }
                if (m.enabled && !m.live && !m.destroyed) { m.live = true; Call(m, "OnEnable"); }
            }
            foreach (Transform child in g.transform.children.ToList()) Wake(child.gameObject);
        }

        internal static void Sleep(GameObject g)
        {
            foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>()) m.live = false;
            foreach (Transform child in g.transform.children) Sleep(child.gameObject);
        }

        /// <summary>
        /// Destroy acts at once and calls no OnDisable or OnDestroy, unlike Unity, which delays
        /// destruction to the end of the current update loop and calls OnDestroy.
        /// </summary>
        internal static void Destroy(Object target)
        {
            if (target is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); return; }
            GameObject g = (GameObject)target;
            foreach (Transform child in g.transform.children.ToList()) Destroy(child.gameObject);
            g.destroyed = true;
            g.components.ForEach(component => component.destroyed = true);
            objects.Remove(g);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            Routine r = new Routine { owner = owner, steps = steps };
            routines.Add(r);
            Step(r);
        }

        static void Step(Routine r)
        {
            if (r.steps.MoveNext()) r.wait = (r.steps.Current as WaitForSeconds)?.seconds ?? 0;
            else routines.Remove(r);
        }

        static void Call(MonoBehaviour m, string method)
        {
            m.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)
                ?.Invoke(m, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }
}
