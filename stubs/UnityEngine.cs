// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI): not the engine, only the members the game's
// scripts call, with no rendering. Engine is the frame loop a host drives: it loads the scenes the host
// registers and calls the scripts' Awake, OnEnable, Start, FixedUpdate, Update, OnTrigger* and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        /// <summary>
        /// Unity also accepts components here and destroys at the end of the frame; this stub casts
        /// to GameObject and removes the object at once.
        /// </summary>
        public static void Destroy(Object obj)
        {
            var go = (GameObject)obj;
            go.SetActive(false);
            go.components.ForEach(c => c.destroyed = true);
            go.destroyed = true;
            Engine.objects.Remove(go);
        }

        public static void DontDestroyOnLoad(Object obj) => ((GameObject)obj).kept = true;

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class GameObject : Object
    {
        internal bool kept;
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public readonly Transform transform;
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (activeSelf && !destroyed && c is MonoBehaviour b)
                b.Wake();
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>First activation wakes the scripts; later ones switch them through OnEnable and OnDisable.</summary>
        public void SetActive(bool value)
        {
            if (activeSelf == value)
                return;
            activeSelf = value;
            foreach (var b in components.OfType<MonoBehaviour>().ToList())
                if (value && !b.awoke)
                    b.Wake();
                else if (b.awoke && b.enabled)
                    Engine.Call(b, value ? "OnEnable" : "OnDisable");
        }

        public static GameObject Find(string name) => Engine.objects.Find(o => o.activeSelf && o.name == name);

        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (var b in components.OfType<MonoBehaviour>().ToList())
                received |= Engine.Call(b, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool awoke, started;
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value)
                    return;
                isEnabled = value;
                if (awoke && gameObject.activeSelf)
                    Engine.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }

        internal void Wake()
        {
            awoke = true;
            Engine.Call(this, "Awake");
            if (enabled)
                Engine.Call(this, "OnEnable");
        }

        public void Invoke(string methodName, float time) => StartCoroutine(Later(methodName, time));

        IEnumerator Later(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Engine.Call(this, methodName);
        }

        /// <summary>Runs the routine up to its first yield now, then on from the frame loop.</summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Start(this, routine);

        /// <summary>Starts the script's routine method of that name, so that StopCoroutine can stop it by name.</summary>
        public void StartCoroutine(string methodName) =>
            Engine.Start(this, (IEnumerator)GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null), methodName);

        /// <summary>As in the engine, stops only this script's coroutines started by that name.</summary>
        public void StopCoroutine(string methodName) => Engine.Stop(this, methodName);
    }

    /// <summary>The frame loop: scenes, objects, trigger contacts, coroutines and the keys pressed this frame.</summary>
    public static class Engine
    {
        /// <summary>
        /// Every frame is one fixed step, and FixedUpdate runs exactly once per frame. In Unity the
        /// frame time varies, and FixedUpdate may run zero or several times in a frame.
        /// </summary>
        public const float step = 0.02f;
        public static string scene;
        public static bool quit;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static int level;
        internal static string next;
        static readonly List<(string name, int index, Action build)> scenes = new List<(string, int, Action)>();
        static readonly List<Routine> routines = new List<Routine>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static int frame;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator it;
            public string name;
            public int frame;
            public float time;
        }

        public static IEnumerable<GameObject> Objects => objects.Where(o => o.activeSelf);

        public static void Register(string name, int index, Action build) => scenes.Add((name, index, build));

        internal static string SceneName(int index) => scenes.Find(s => s.index == index).name;

        /// <summary>Loads a scene now, as at the end of a frame: only objects kept by DontDestroyOnLoad stay.</summary>
        public static void Load(string name)
        {
            var s = scenes.Find(x => x.name == name);
            next = null;
            foreach (var o in objects.Where(o => !o.kept).ToList())
                Object.Destroy(o);
            touching.Clear();
            scene = s.name;
            level = s.index;
            s.build();
        }

        public static void Frame()
        {
            var live = objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (var b in live)
                if (!b.started && Live(b))
                {
                    b.started = true;
                    Call(b, "Start");
                }
            foreach (var b in live)
                if (Live(b))
                    Call(b, "FixedUpdate");
            Triggers();
            foreach (var b in live)
                if (Live(b))
                    Call(b, "Update");
            foreach (var r in routines.ToList())
                if (!r.owner || !r.owner.gameObject.activeSelf)
                    routines.Remove(r);
                else if (frame >= r.frame && Time.time >= r.time)
                    Step(r);
            Time.time += Time.deltaTime;
            frame++;
            if (next != null)
                Load(next);
        }

        /// <summary>Runs frames for that many seconds of frames at the fixed step, paused or not.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / step) && !quit; i++)
                Frame();
        }

        public static void Press(KeyCode key)
        {
            keys.Add(key);
            Frame();
            keys.Clear();
        }

        static bool Live(MonoBehaviour b) => b && b.enabled && b.gameObject.activeSelf;

        /// <summary>Sphere colliders of active objects that overlap get OnTriggerEnter, then Stay, then Exit, on both sides.</summary>
        static void Triggers()
        {
            // Unlike Unity, contacts need no Rigidbody and no trigger flag. Any two sphere
            // colliders whose centres lie within the sum of their radii touch; for radii 1 and 2,
            // that is within 3.
            var cols = Objects.SelectMany(o => o.components.OfType<Collider>()).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                    if ((cols[i].transform.position - cols[j].transform.position).magnitude <= cols[i].radius + cols[j].radius)
                        now.Add((cols[i], cols[j]));
            foreach (var p in now)
                Contact(p, touching.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var p in touching.Where(p => !now.Contains(p)).ToList())
                Contact(p, "OnTriggerExit");
            touching = now;
        }

        static void Contact((Collider a, Collider b) p, string message)
        {
            p.a.gameObject.SendMessage(message, p.b, SendMessageOptions.DontRequireReceiver);
            p.b.gameObject.SendMessage(message, p.a, SendMessageOptions.DontRequireReceiver);
        }

        internal static void Stop(MonoBehaviour owner, string name) => routines.RemoveAll(r => r.owner == owner && r.name == name);

        internal static void Start(MonoBehaviour owner, IEnumerator it, string name = null)
        {
            var r = new Routine { owner = owner, it = it, name = name };
            routines.Add(r);
            Step(r);
        }

        static void Step(Routine r)
        {
            bool more;
            try
            {
                more = r.it.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                more = false;
            }
            if (!more)
            {
                routines.Remove(r);
                return;
            }
            r.frame = frame + 1;
            r.time = r.it.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
        }

        /// <summary>Calls a script's method by name, as the engine does, logging what it throws; false where it has none.</summary>
        internal static bool Call(MonoBehaviour b, string name, object arg = null)
        {
            var m = b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == (arg == null ? 0 : 1));
            if (m == null)
                return false;
            var type = m.GetParameters().FirstOrDefault()?.ParameterType;
            try
            {
                m.Invoke(b, BindingFlags.DoNotWrapExceptions, null,
                    arg == null ? null : new[] { arg is IConvertible ? Convert.ChangeType(arg, type, CultureInfo.InvariantCulture) : arg }, null);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
            return true;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;

        public void LookAt(Transform target)
        {
            var d = target.position - position;
            rotation = Quaternion.Euler((float)(-Math.Asin(d.y / d.magnitude) * 180 / Math.PI), (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI), 0);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) => rotation = rotation * Quaternion.Euler(xAngle, yAngle, zAngle);
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// Velocity is stored but never applied, and there is no gravity, whereas Unity's physics
        /// step moves the body by its velocity.
        /// </summary>
        public Vector3 velocity;
        public bool isKinematic;
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
        /// <summary>
        /// The move happens at once; Unity applies it during the next physics step.
        /// </summary>
        public void MovePosition(Vector3 position) => this.position = position;
        public void MoveRotation(Quaternion rot) => rotation = rot;
    }

    /// <summary>A sphere about the object's position.</summary>
    public class Collider : Component
    {
        /// <summary>
        /// Unity's Collider has no radius. Here it stands for a sphere, with a default of 1, where
        /// Unity's SphereCollider defaults to 0.5.
        /// </summary>
        public float radius = 1f;
    }

    public class Material
    {
        public Vector2 mainTextureOffset;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class Animator : Component
    {
        public string state;
        public void Play(string stateName) => state = stateName;
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        internal static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        static Quaternion Axis(float degrees, float ax, float ay, float az)
        {
            double h = degrees * Math.PI / 360;
            float s = (float)Math.Sin(h);
            return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(h));
        }

        /// <summary>About z, then x, then y, as the engine turns.</summary>
        public static Quaternion Euler(float x, float y, float z) => Axis(y, 0, 1, 0) * Axis(x, 1, 0, 0) * Axis(z, 0, 0, 1);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            var t = 2 * Vector3.Cross(u, v);
            return v + q.w * t + Vector3.Cross(u, t);
        }
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float time;
        public static float deltaTime => Engine.step * timeScale;
    }

    public enum KeyCode { Escape, R }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.keys.Contains(key);
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public static class Handheld
    {
        public static void StartActivityIndicator() => Debug.Log("Activity indicator started");
    }

    public static class Application
    {
        public static int loadedLevel => Engine.level;
        public static void LoadLevel(string name) => Engine.next = name;
        /// <summary>
        /// An index with no registered scene gives a null name, so nothing loads, whereas Unity
        /// logs an error.
        /// </summary>
        public static void LoadLevel(int index) => Engine.next = Engine.SceneName(index);
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
        /// <summary>
        /// Only sets the flag that stops Engine.Run and the host's input loop, whereas Unity ends
        /// the application.
        /// </summary>
        public static void Quit() => Engine.quit = true;
    }

    /// <summary>Kept in a file of key=value lines at path, read on first use and written by Save.</summary>
    public static class PlayerPrefs
    {
        public static string path = "PlayerPrefs.txt";
        static Dictionary<string, string> data;

        static Dictionary<string, string> Data => data ??= File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out var v) ? int.Parse(v) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Data.TryGetValue(key, out var v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static void SetInt(string key, int value) => Data[key] = value.ToString();
        public static void SetFloat(string key, float value) => Data[key] = value.ToString(CultureInfo.InvariantCulture);
        public static void DeleteAll() => Data.Clear();
        /// <summary>
        /// Only Save writes the file, whereas Unity also writes preferences when the application
        /// quits.
        /// </summary>
        public static void Save() => File.WriteAllLines(path, Data.Select(p => p.Key + "=" + p.Value));
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    /// <summary>The ground is solid below the plane y = 0, so a ray that starts in it hits at once.</summary>
    public static class Physics
    {
        /// <summary>
        /// Only the ground plane counts and no collider is hit. A ray starting at or below y 0 hits
        /// at once; one from above hits if it points down and reaches y 0 within maxDistance.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) =>
            origin.y <= 0 || direction.y < 0 && origin.y / -direction.y * direction.magnitude <= maxDistance;
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
