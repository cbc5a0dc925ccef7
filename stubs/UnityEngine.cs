// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement), which can't be had here:
// only the members that the scripts call, and Engine, the host's part: the world, its frames, finding and clearing.
// Its output devices (sound, URLs, logs, GL drawings) print a line each to standard output.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Unity destroys at the end of the frame, accepts components too and sends OnDestroy; this
        /// stub casts to GameObject, sends nothing and removes the object and its children from the
        /// world at once.
        /// </summary>
        public static void Destroy(Object obj)
        {
            var gameObject = (GameObject)obj;
            gameObject.activeSelf = false;
            Engine.World.Remove(gameObject);
            foreach (var child in gameObject.transform.children) Destroy(child.gameObject);
        }

        public static T FindObjectOfType<T>() where T : Component =>
            Engine.World.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);

        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
    }

    public class GameObject : Object
    {
        /// <summary>
        /// Any string is taken as a tag here, while Unity throws for a tag that is not defined.
        /// </summary>
        public string tag = "Untagged";
        public readonly Transform transform;
        public bool activeSelf { get; internal set; } = true;
        internal bool kept;
        readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.World.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool Kept => kept || transform.parent != null && transform.parent.gameObject.Kept;
        internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this);

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            // Unlike Unity, deactivating sends no OnDisable here, and activating sends only
            // OnEnable.
            if (!wasActive && activeInHierarchy)
                foreach (var g in Tree().Where(g => g.activeInHierarchy))
                    foreach (var c in g.components) Engine.Message(c, "OnEnable");
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            // Awake runs here even on an inactive object, while Unity waits until the object is
            // first activated.
            Engine.Message(component, "Awake");
            if (activeInHierarchy) Engine.Message(component, "OnEnable");
            return component;
        }

        public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public static GameObject FindGameObjectWithTag(string tag) => Engine.World.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        public void Invoke(string methodName, float time) => Engine.Invokes.Add((this, methodName, Time.time + time));
        public void CancelInvoke() => Engine.Invokes.RemoveAll(i => i.Item1 == this);
        public static void print(object message) => Console.WriteLine(message);
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent
        {
            get => parentTransform;
            set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);
        static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            float half = angle * MathF.PI / 360, s = MathF.Sin(half) / MathF.Sqrt(axis.x * axis.x + axis.y * axis.y + axis.z * axis.z);
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, MathF.Cos(half));
        }

        public static float Angle(Quaternion a, Quaternion b) => MathF.Acos(Math.Min(Math.Abs(Dot(a, b)), 1)) * 360 / MathF.PI;

        // Along the shorter arc, as Unity's does.
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            float dot = Dot(a, b), sign = dot < 0 ? -1 : 1, angle = MathF.Acos(Math.Min(dot * sign, 1)), sin = MathF.Sin(angle);
            float wa = sin < 1e-5f ? 1 - t : MathF.Sin((1 - t) * angle) / sin;
            float wb = sign * (sin < 1e-5f ? t : MathF.Sin(t * angle) / sin);
            return new Quaternion(wa * a.x + wb * b.x, wa * a.y + wb * b.y, wa * a.z + wb * b.z, wa * a.w + wb * b.w);
        }

        public override string ToString() => $"({x:F3}, {y:F3}, {z:F3}, {w:F3})";
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }

    public static class Time
    {
        public static float deltaTime, unscaledTime, timeScale = 1;
        internal static float time;
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();
        public static int Range(int min, int max) => generator.Next(min, max);
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory for the run, while Unity saves PlayerPrefs to disk.
        /// </summary>
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key) => ints.GetValueOrDefault(key);
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void DeleteAll() => ints.Clear();
    }

    public static class Application
    {
        public static void OpenURL(string url) => Console.WriteLine("Open URL: " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class Collider : Component { }
    public class SphereCollider : Collider { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public void Play() => PlayOneShot(clip);
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("Sound: " + clip.name);
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Material : Object
    {
        public Color color;
        /// <summary>
        /// Always true here; Unity's SetPass returns false when the pass can't be used.
        /// </summary>
        public bool SetPass(int pass) => true;
    }

    /// <summary>Prints each drawing that differs from the previous frame's.</summary>
    public static class GL
    {
        public const int QUADS = 7;
        static Color color;
        static string drawing;
        internal static string last;
        internal static bool drawn;

        /// <summary>
        /// These do nothing here, while Unity's save, restore and set up the drawing matrices.
        /// </summary>
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadOrtho() { }
        public static void Color(Color c) => color = c;
        public static void Begin(int mode) => drawing = $"GL {(mode == QUADS ? "QUADS" : mode.ToString())} {color}:";
        public static void Vertex3(float x, float y, float z) => drawing += $" ({x}, {y}, {z})";

        public static void End()
        {
            drawn = true;
            if (drawing != last) Console.WriteLine(last = drawing);
        }
    }

    /// <summary>The host's part: the objects of the world, frames of 0.02 s and the Invoke timers.</summary>
    public static class Engine
    {
        public static readonly List<GameObject> World = new List<GameObject>();
        internal static readonly List<(MonoBehaviour, string, float)> Invokes = new List<(MonoBehaviour, string, float)>();

        public static GameObject Find(string name) => World.FirstOrDefault(g => g.name == name);

        public static void Clear()
        {
            World.Clear();
            Invokes.Clear();
            PlayerPrefs.DeleteAll();
            GL.last = null;
            Time.deltaTime = Time.unscaledTime = Time.time = 0;
            Time.timeScale = 1;
        }

        public static void Run(float seconds)
        {
            for (int frame = 0; frame < Math.Round(seconds / 0.02f); frame++)
            {
                Time.unscaledTime += 0.02f;
                Time.deltaTime = 0.02f * Time.timeScale;
                Time.time += Time.deltaTime;
                foreach (var b in Live()) if (!b.started && Active(b)) { b.started = true; Message(b, "Start"); }
                foreach (var b in Live()) if (Active(b)) Message(b, "Update");
                foreach (var i in Invokes.Where(i => i.Item3 <= Time.time).ToList())
                    if (Invokes.Remove(i) && Active(i.Item1)) Message(i.Item1, i.Item2);
                GL.drawn = false;
                foreach (var b in Live()) if (Active(b)) Message(b, "OnPostRender");
                if (!GL.drawn) GL.last = null;
            }
        }

        static bool Active(MonoBehaviour b) => b.enabled && b.gameObject.activeInHierarchy;
        static List<MonoBehaviour> Live() => World.SelectMany(g => g.GetComponents<MonoBehaviour>()).Where(Active).ToList();

        /// <summary>Calls an engine message (Start, Update, OnEnable ...) by name, private ones too.</summary>
        internal static void Message(object target, string method) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(target, null);
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        float fill = 1;
        public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0, 1); }
    }

    public class Text : Behaviour
    {
        public string text;
    }

    public class Button : Behaviour { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>What the host registered to build each scene.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

        /// <summary>
        /// Unity completes LoadScene on the next frame; here the old objects go and the new scene
        /// is built within the call.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            if (!Scenes.TryGetValue(sceneName, out var build))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: it is not registered");
                return;
            }
            foreach (var g in Engine.World.Where(g => !g.Kept).ToList()) Object.Destroy(g);
            Console.WriteLine("Scene: " + sceneName);
            build();
        }
    }
}
