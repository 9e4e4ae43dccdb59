// Stand-in for the Unity engine's scripting API (namespace UnityEngine), written from what src/ calls
// of it. There is no rendering, physics or sound: objects, components, values and settings only.
// The engine's own part, that builds scenes and calls the scripts, is in Engine.cs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        // A destroyed object equals null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool deadA = ReferenceEquals(a, null) || a.destroyed, deadB = ReferenceEquals(b, null) || b.destroyed;
            return deadA || deadB ? deadA && deadB : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static void Destroy(Object obj) { Engine.Destroy(obj); }
        public static void DontDestroyOnLoad(Object target) { Engine.Root(target as GameObject ?? ((Component)target).gameObject).kept = true; }
        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.Objects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        bool active = true;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            Engine.objects.Add(this);
            foreach (Type type in components.Where(t => t != typeof(RectTransform))) AddComponent(type);
        }

        public Transform transform { get; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy) Engine.Wake(this);
            // Deactivation only marks the scripts as not live and calls no OnDisable, unlike
            // Unity, which calls OnDisable on each enabled script.
            if (was && !activeInHierarchy) Engine.Sleep(this);
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        // Searches this object, then its children depth first.
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
                if (found == null) found = child.gameObject.GetComponentInChildren<T>();
            return found;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            Component component = Attach((Component)Activator.CreateInstance(componentType));
            if (component is MonoBehaviour) Engine.Wake(this);
            return component;
        }

        Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        // Active objects only.
        public static GameObject Find(string name)
        {
            return Engine.Objects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;
        public void StartCoroutine(System.Collections.IEnumerator routine) { Engine.StartCoroutine(this, routine); }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 position
        {
            // Only the parent's position is added here; the parent's rotation and scale, which
            // Unity applies, play no part.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        // Keeps the world position, as Unity does.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }
    }

    public class RectTransform : Transform { }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 down { get { return new Vector3(0, -1, 0); } }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z); }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
        public static Color green { get { return new Color(0, 1, 0, 1); } }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "RGBA({0}, {1}, {2}, {3})", r, g, b, a); }
    }

    public static class Mathf
    {
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Min(float a, float b) { return a < b ? a : b; }
        public static float Clamp01(float value) { return value < 0 ? 0 : value > 1 ? 1 : value; }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        // The upper bound is excluded.
        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Time
    {
        public static float timeScale { get; set; } = 1;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
    }

    public enum KeyCode { U, Z }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Engine.keys.Contains(key); }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1;
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        internal static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>(StringComparer.Ordinal);

        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void Save() { }
    }

    public static class Application
    {
        // There is no browser here: the address is printed.
        public static void OpenURL(string url) { Console.WriteLine("Open URL: " + url); }
        public static void LoadLevel(int index) { Engine.Load(index); }
        public static void LoadLevel(string name) { Engine.Load(name); }
        public static int loadedLevel { get { return Engine.loadedLevel; } }
    }

    public class Material : Object
    {
        public Material(string name) { this.name = name; }
    }

    public class Sprite : Object { }

    public class ScriptableObject : Object { }

    public class Renderer : Component
    {
        Material[] stored = new Material[0];

        public Material material
        {
            // The stored material itself is returned, unlike Unity, whose material getter gives
            // the renderer its own copy.
            get { return stored.FirstOrDefault(); }
            set { if (stored.Length == 0) stored = new Material[1]; stored[0] = value; }
        }

        // The getter hands out a copy; only the setter changes what is shown.
        public Material[] materials { get { return (Material[])stored.Clone(); } set { stored = (Material[])value.Clone(); } }
    }

    public class MeshRenderer : Renderer { }

    public class Canvas : Behaviour { }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
    }

    public static class Physics
    {
        // There is no physics here: the ray hits nothing.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            return false;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class HideInInspector : Attribute { }

    public class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { Engine.Load(sceneBuildIndex); }
        public static Scene GetActiveScene() { return new Scene { buildIndex = Engine.loadedLevel }; }
    }
}
