// Stand-in for the Unity engine: the members the game's scripts call, with plain behaviour, and
// World, which begins a fresh world and runs its frames for the host and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class World
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> routines = new List<Coroutine>();
        internal static int frameCount;
        internal static bool inEndOfFrame;
        internal static float time;
        internal static List<Touch> touches = new List<Touch>();
        internal static Vector3 mousePosition;
        internal static KeyCode keyDown = KeyCode.None;
        internal static int screenWidth = 1080;
        internal static int screenHeight = 1920;
        internal static int generation;
        public static bool quitRequested;

        public static void Begin(string dataPath, string persistentDataPath, int width, int height)
        {
            objects.Clear();
            behaviours.Clear();
            routines.Clear();
            touches.Clear();
            mousePosition = Vector3.zero;
            frameCount = 0;
            time = 0;
            keyDown = KeyCode.None;
            quitRequested = false;
            screenWidth = width;
            screenHeight = height;
            generation++;
            Time.timeScale = 1f;
            Time.deltaTime = Time.unscaledDeltaTime = 0f;
            Time.realtimeSinceStartup = 0f;
            Random.random = new System.Random(0);
            Application.dataPath = dataPath;
            Application.persistentDataPath = persistentDataPath;
            Directory.CreateDirectory(persistentDataPath);
            PlayerPrefs.Load();
        }

        public static void SetTouch(TouchPhase phase, Vector2 position)
        {
            touches.Clear();
            touches.Add(new Touch { phase = phase, position = position });
            mousePosition = position;
        }

        public static void ClearTouches()
        {
            touches.Clear();
        }

        public static void PressKey(KeyCode key)
        {
            keyDown = key;
        }

        public static void SetFocus(bool hasFocus)
        {
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                behaviour.Call("OnApplicationFocus", hasFocus);
            }
        }

        internal static GameObject[] Roots()
        {
            return objects.FindAll(o => o.transform.parent == null).ToArray();
        }

        /// <summary>
        /// Unlike Unity, no FixedUpdate, LateUpdate or OnEnable is ever called: each frame runs
        /// Start, then Update, then the coroutines.
        /// </summary>
        public static void RunFrame(float dt)
        {
            frameCount++;
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.realtimeSinceStartup += dt;
            time += Time.deltaTime;
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (!behaviour.started && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (behaviour.started && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.Call("Update");
                }
            }
            foreach (Coroutine routine in routines.ToArray())
            {
                if (!routine.done && !routine.atEndOfFrame && routine.waitingFor == null
                    && routine.readyFrame <= frameCount && routine.resumeAt <= time)
                {
                    routine.Step();
                }
            }
            inEndOfFrame = true;
            foreach (Coroutine routine in routines.ToArray())
            {
                if (!routine.done && routine.atEndOfFrame && routine.readyFrame <= frameCount)
                {
                    routine.Step();
                }
            }
            inEndOfFrame = false;
            routines.RemoveAll(r => r.done);
            keyDown = KeyCode.None;
        }
    }

    public class Object
    {
        string objectName;
        public virtual string name { get { return objectName; } set { objectName = value; } }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        public bool activeSelf = true;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            World.objects.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Unlike Unity, no OnDisable or OnEnable is sent here; the only effect is that coroutines
        /// whose owner is now inactive are ended.
        /// </summary>
        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (wasActive && !activeInHierarchy)
            {
                foreach (Coroutine routine in World.routines)
                {
                    if (!routine.owner.gameObject.activeInHierarchy)
                        routine.done = true;
                }
            }
        }

        /// <summary>
        /// Awake runs at once even on an inactive object, and OnEnable never runs; Unity waits
        /// until the object is active and then calls both.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null)
            {
                World.behaviours.Add(behaviour);
                behaviour.Call("Awake");
            }
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in components)
            {
                if (component is T)
                    return (T)component;
            }
            return null;
        }

        /// <summary>
        /// A component without the method is silently skipped here, while Unity's SendMessage logs
        /// an error when nothing receives it.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (Component component in components)
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null)
                    behaviour.Call(methodName, value);
            }
        }

        /// <summary>
        /// A name without a slash matches only root objects here, unlike Unity, whose Find then
        /// searches the whole hierarchy.
        /// </summary>
        public static GameObject Find(string path)
        {
            string[] names = path.Split('/');
            Transform found = null;
            foreach (GameObject root in World.Roots())
            {
                if (root.name == names[0] && root.activeInHierarchy)
                    found = root.transform;
            }
            for (int i = 1; i < names.Length && found != null; i++)
            {
                Transform parent = found;
                found = null;
                foreach (Transform child in parent.children)
                {
                    if (child.name == names[i] && child.gameObject.activeInHierarchy)
                        found = child;
                }
            }
            return found == null ? null : found.gameObject;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        internal void Call(string methodName, params object[] args)
        {
            string key = GetType().FullName + "." + methodName;
            MethodInfo method;
            if (!methods.TryGetValue(key, out method))
                methods[key] = method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
                return;
            method.Invoke(this, method.GetParameters().Length == 0 ? null : args);
        }

        /// <summary>
        /// On an inactive object this quietly returns an already finished coroutine, while Unity
        /// logs an error and starts nothing.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { routine = routine, owner = this };
            if (!gameObject.activeInHierarchy)
            {
                coroutine.done = true;
                return coroutine;
            }
            World.routines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine coroutine in World.routines)
            {
                if (coroutine.routine == routine)
                    coroutine.done = true;
            }
        }
    }

    public class YieldInstruction
    {
    }

    public class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal bool done;
        internal bool atEndOfFrame;
        internal int readyFrame;
        internal float resumeAt;
        internal Coroutine waitingFor;

        internal void Step()
        {
            atEndOfFrame = false;
            resumeAt = 0;
            waitingFor = null;
            while (!done)
            {
                if (!routine.MoveNext())
                {
                    done = true;
                    foreach (Coroutine waiting in World.routines.ToArray())
                    {
                        if (waiting.waitingFor == this && !waiting.done)
                            waiting.Step();
                    }
                    return;
                }
                object current = routine.Current;
                if (current is Coroutine)
                {
                    if (((Coroutine)current).done)
                        continue;
                    waitingFor = (Coroutine)current;
                    return;
                }
                // A yielded WWW resumes at once because its constructor has already read the whole
                // file; Unity waits for the download.
                if (current is WWW)
                    continue;
                readyFrame = World.frameCount + 1;
                if (current is WaitForEndOfFrame)
                {
                    atEndOfFrame = true;
                    readyFrame = World.inEndOfFrame ? World.frameCount + 1 : World.frameCount;
                }
                else if (current is WaitForSeconds)
                {
                    resumeAt = World.time + ((WaitForSeconds)current).seconds;
                }
                return;
            }
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component, IEnumerable
    {
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 eulerAngles;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                if (parentTransform != null)
                    parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null)
                    value.children.Add(this);
                position = world;
            }
        }

        public Vector3 lossyScale
        {
            get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
        }

        public Vector3 position
        {
            // World position uses only the parent's scale and offset and ignores rotation, unlike
            // Unity.
            get { return parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition); }
            set
            {
                if (parentTransform == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 scale = parentTransform.lossyScale;
                Vector3 offset = value - parentTransform.position;
                localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
            }
        }

        public IEnumerator GetEnumerator() { return children.GetEnumerator(); }

        /// <summary>
        /// Angles simply add up with no wrap into 0 to 360, unlike the angles Unity's eulerAngles
        /// returns.
        /// </summary>
        public void Rotate(Vector3 eulers)
        {
            eulerAngles += eulers;
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public override string ToString() { return "(" + x.ToString("0.##", CultureInfo.InvariantCulture) + ", " + y.ToString("0.##", CultureInfo.InvariantCulture) + ")"; }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) { this.x = x; this.y = y; z = 0; }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public override bool Equals(object other) { return other is Vector3 && this == (Vector3)other; }
        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }
        /// <summary>
        /// Only x and y are printed, unlike Unity's Vector3, which prints z too.
        /// </summary>
        public override string ToString() { return ((Vector2)this).ToString(); }

        public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Mathf.Clamp01(t);
            return a + (b - a) * t;
        }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 toTarget = target - current;
            float distance = toTarget.magnitude;
            if (distance <= maxDistanceDelta || distance == 0f)
                return target;
            return current + toTarget * (maxDistanceDelta / distance);
        }

        public void Normalize()
        {
            float length = magnitude;
            this = length > 1e-5f ? this * (1f / length) : zero;
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) : this(r, g, b, 1f) { }

        public static Color white { get { return new Color(1, 1, 1, 1); } }
        public static Color operator -(Color c, Color d) { return new Color(c.r - d.r, c.g - d.g, c.b - d.b, c.a - d.a); }

        public static Color Lerp(Color c, Color d, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(c.r + (d.r - c.r) * t, c.g + (d.g - c.g) * t, c.b + (d.b - c.b) * t, c.a + (d.a - c.a) * t);
        }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Round(float f) { return (float)Math.Round(f, MidpointRounding.ToEven); }
        public static int RoundToInt(float f) { return (int)Math.Round(f, MidpointRounding.ToEven); }
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
        public static int Max(int a, int b) { return a > b ? a : b; }
        public static float Clamp01(float f) { return f < 0 ? 0 : f > 1 ? 1 : f; }
    }

    public static class Random
    {
        /// <summary>
        /// The seed is fixed at 0 and World.Begin resets it, so every run draws the same numbers,
        /// unlike Unity.
        /// </summary>
        internal static System.Random random = new System.Random(0);
        public static float value { get { return (float)random.NextDouble(); } }
        /// <summary>
        /// NextDouble stays below 1, so max itself is never returned, while Unity's float Range can
        /// return it.
        /// </summary>
        public static float Range(float min, float max) { return min + (max - min) * value; }

        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = random.NextDouble() * 2 * Math.PI;
                double radius = Math.Sqrt(random.NextDouble());
                return new Vector2((float)(Math.Cos(angle) * radius), (float)(Math.Sin(angle) * radius));
            }
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float unscaledDeltaTime;
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
        public static float realtimeSinceStartup;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    /// <summary>
    /// Only two keys exist, and Escape is 1 here, not 27 as in Unity.
    /// </summary>
    public enum KeyCode { None, Escape }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        public static int touchCount { get { return World.touches.Count; } }
        public static Touch GetTouch(int index) { return World.touches[index]; }
        public static Vector3 mousePosition { get { return World.mousePosition; } }
        public static bool GetKeyDown(KeyCode key) { return World.keyDown == key; }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public class Camera : Component
    {
        /// <summary>
        /// New cameras here are orthographic with size 8, while a default Unity camera is
        /// perspective with orthographic size 5.
        /// </summary>
        public bool orthographic = true;
        public float orthographicSize = 8f;

        public static Camera main
        {
            get
            {
                foreach (GameObject obj in World.objects)
                {
                    if (obj.tag == "MainCamera" && obj.activeInHierarchy && obj.GetComponent<Camera>() != null)
                        return obj.GetComponent<Camera>();
                }
                return null;
            }
        }

        public int pixelWidth { get { return World.screenWidth; } }
        public int pixelHeight { get { return World.screenHeight; } }
        public float aspect { get { return (float)pixelWidth / pixelHeight; } }

        /// <summary>
        /// Orthographic math is used even when orthographic is false, whereas Unity would project
        /// through the perspective view.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = 2f * orthographicSize / pixelHeight;
            Vector3 camera = transform.position;
            return new Vector3(camera.x + (position.x - pixelWidth / 2f) * unitsPerPixel, camera.y + (position.y - pixelHeight / 2f) * unitsPerPixel, camera.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float pixelsPerUnit = pixelHeight / (2f * orthographicSize);
            Vector3 camera = transform.position;
            return new Vector3((position.x - camera.x) * pixelsPerUnit + pixelWidth / 2f, (position.y - camera.y) * pixelsPerUnit + pixelHeight / 2f, position.z - camera.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(position);
            origin.z = transform.position.z;
            return new Ray(origin, Vector3.forward);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal Vector3 middle { get { return transform.position + Vector3.Scale(transform.lossyScale, center); } }

        internal bool Contains(Vector3 point)
        {
            Vector3 scale = transform.lossyScale;
            Vector3 at = middle;
            return Math.Abs(point.x - at.x) <= Math.Abs(size.x * scale.x) / 2 && Math.Abs(point.y - at.y) <= Math.Abs(size.y * scale.y) / 2;
        }
    }

    public static class Physics
    {
        /// <summary>
        /// Only the x and y of the ray origin are tested against each box, ignoring direction,
        /// length and rotation, and the hit is the box with the smallest z gap, which may be
        /// negative. Unity casts along the direction.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float nearest = float.MaxValue;
            foreach (GameObject obj in World.objects)
            {
                BoxCollider box = obj.GetComponent<BoxCollider>();
                if (box == null || !box.enabled || !obj.activeInHierarchy || !box.Contains(ray.origin))
                    continue;
                float distance = obj.transform.position.z + box.center.z * obj.transform.lossyScale.z - ray.origin.z;
                if (distance < nearest)
                {
                    nearest = distance;
                    hitInfo.collider = box;
                }
            }
            return hitInfo.collider != null;
        }
    }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// Empty, so nothing is emitted, unlike Unity.
        /// </summary>
        public void Play() { }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;

        /// <summary>
        /// Prints a line instead of playing sound, and when muted it prints nothing, whereas Unity
        /// would still play, only silently.
        /// </summary>
        public void Play()
        {
            if (!mute)
                Console.WriteLine("[audio] " + gameObject.name + " plays " + clip.name + (loop ? " (loop)" : ""));
        }

        /// <summary>
        /// Prints even when muted and changes no playing state.
        /// </summary>
        public void Pause()
        {
            Console.WriteLine("[audio] " + gameObject.name + " paused");
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (!mute)
                Console.WriteLine("[audio] " + gameObject.name + " plays " + oneShot.name);
        }
    }

    /// <summary>
    /// Only ints are kept, in a key=value text file under persistentDataPath that World.Begin reads
    /// and only Save or Application.Quit writes; Unity keeps them in a platform store.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values = new Dictionary<string, int>();

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        internal static void Load()
        {
            values.Clear();
            if (!File.Exists(FilePath))
                return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] parts = line.Split('=');
                values[parts[0]] = int.Parse(parts[1]);
            }
        }

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static int GetInt(string key) { return values.TryGetValue(key, out int value) ? value : 0; }
        public static void SetInt(string key, int value) { values[key] = value; }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in values)
                lines.Add(pair.Key + "=" + pair.Value);
            File.WriteAllLines(FilePath, lines);
        }
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static string dataPath;
        public static string persistentDataPath;

        /// <summary>
        /// Saves PlayerPrefs and sets World.quitRequested, but frames keep running until the host
        /// checks the flag, unlike Unity, which ends the player.
        /// </summary>
        public static void Quit()
        {
            PlayerPrefs.Save();
            World.quitRequested = true;
        }
    }

    public class WWW : IDisposable
    {
        public byte[] bytes;

        public WWW(string url)
        {
            string path = url.Replace("jar:file://", "").Replace("!/assets/", "/StreamingAssets/");
            bytes = File.ReadAllBytes(path);
        }

        public void Dispose()
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
    }
}
