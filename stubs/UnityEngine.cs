// Stand-in for the Unity engine (UnityEngine, Unity 4 API): not the engine, only the members that src/ and
// examples/Play call, so that the scripts run as Unity runs them. Nothing is drawn and no sound is made: the sound
// device and the app's Android side print a line instead. Engine, at the end, is the player's frame loop that a
// host drives; it is not Unity API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) { return Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true; }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return this == o as Object; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static Object FindObjectOfType(Type type)
        {
            return Engine.Active().SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
        }

        // The player runs one scene a run, so nothing has to be kept across a load.
        public static void DontDestroyOnLoad(Object target) { }

        public static void Destroy(Object obj)
        {
            obj.destroyed = true;
            if (obj is GameObject g)
            {
                g.components.ForEach(c => c.destroyed = true);
                Engine.objects.Remove(g);
            }
            else ((Component)obj).gameObject.components.Remove((Component)obj);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public void SetActive(bool value) { activeSelf = value; }

        // Awake runs at once, as Unity runs it when a component is added.
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { name = name };
            c.gameObject = this;
            components.Add(c);
            var b = c as MonoBehaviour;
            if (b != null) b.Send("Awake", null);
            return c;
        }

        public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (var b in components.OfType<MonoBehaviour>().ToList()) b.Send(methodName, value);
        }

        public static GameObject Find(string name) { return Engine.Active().FirstOrDefault(g => g.name == name); }
        public static GameObject FindGameObjectWithTag(string tag) { return Engine.Active().FirstOrDefault(g => g.tag == tag); }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get { return parentTransform; }
            set { parentTransform = value; value.children.Add(this); }
        }

        public Transform FindChild(string name) { return children.FirstOrDefault(c => c.name == name); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) { Engine.Resume(this, routine); }

        // Calls a message by name; a method declared without the message's argument is called without it.
        internal void Send(string method, object value)
        {
            var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null) m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
        }
    }

    public class Camera : Behaviour
    {
        // The fixed screen: 720 x 1280 pixels, 100 pixels a world unit.
        const float width = 720, height = 1280, pixelsPerUnit = 100;

        public static Camera main
        {
            get { return Engine.Active().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + (p.x - width / 2) / pixelsPerUnit, c.y + (p.y - height / 2) / pixelsPerUnit, c.z + p.z);
        }
    }

    public class MeshRenderer : Component
    {
        public bool enabled = true;
    }

    public class AudioClip : Object { }

    // The sound device: each sound prints a line with the object, the clip and the volume.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public bool playOnAwake = true;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; Sound(clip); }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip c) { Sound(c); }

        void Sound(AudioClip c)
        {
            Console.WriteLine("[sound] " + gameObject.name + " plays " + (c == null ? "nothing" : c.name) + " at " + volume);
        }
    }

    public class Texture2D : Object
    {
        readonly int width, height;

        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        public byte[] EncodeToPNG()
        {
            var png = new MemoryStream();
            new StbImageWriteSharp.ImageWriter().WritePng(new byte[width * height * 4], width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, png);
            return png.ToArray();
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public override string ToString() { return string.Format("({0}, {1}, {2})", x, y, z); }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public enum KeyCode { Escape = 27 }

    public enum RuntimePlatform { WindowsEditor = 7, Android = 11 }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("error: " + message); }
    }

    public static class Time
    {
        public static float deltaTime { get { return Engine.frameTime; } }
        public static float timeSinceLevelLoad { get; internal set; }
    }

    // What the player does this frame; the host sets it, and Engine.Frame clears it after the frame.
    public static class Input
    {
        public static bool multiTouchEnabled = true;
        public static Vector3 mousePosition;
        public static bool mouseDown, mouseUp;
        public static KeyCode? keyDown, keyUp;

        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
        public static bool GetKeyDown(KeyCode key) { return keyDown == key; }
        public static bool GetKeyUp(KeyCode key) { return keyUp == key; }
    }

    public static class GUI
    {
        // The labels of the buttons drawn in the last frame, and the one the host clicks in this frame.
        public static readonly HashSet<string> drawn = new HashSet<string>();
        public static string clicked;

        public static bool Button(Rect position, string text)
        {
            drawn.Add(text);
            return text == clicked;
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> prefs = new Dictionary<string, int>();
        public static bool HasKey(string key) { return prefs.ContainsKey(key); }
        public static int GetInt(string key) { int v; prefs.TryGetValue(key, out v); return v; }
        public static void SetInt(string key, int value) { prefs[key] = value; }
    }

    public static class Application
    {
        public static string dataPath = Path.GetFullPath("Assets");
        public static string loadedLevelName { get; internal set; }
        // The player is an Android one; a test may run it as another platform.
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static void Quit() { Engine.quitting = true; }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            var dir = Path.Combine(Application.dataPath, "Resources");
            return Directory.Exists(dir) && Directory.GetFiles(dir, path + ".*").Any() ? new AudioClip { name = path } : null;
        }
    }

    // The app's Android side: each call prints one line and is kept, in order, in calls. Off Android there is no Java
    // VM, so making a wrapper throws.
    public class AndroidJavaObject : IDisposable
    {
        public static readonly List<string> calls = new List<string>();
        readonly string name;

        public AndroidJavaObject(string name)
        {
            if (Application.platform != RuntimePlatform.Android) throw new InvalidOperationException("no Java VM off Android");
            this.name = name;
        }

        public void Call(string methodName, params object[] args)
        {
            var call = name + "." + methodName + "(" + string.Join(", ", args) + ")";
            calls.Add(call);
            Console.WriteLine("[android] " + call);
        }

        public void CallStatic(string methodName, params object[] args) { Call(methodName, args); }
        public T GetStatic<T>(string fieldName) { return (T)(object)new AndroidJavaObject(fieldName); }
        public void Dispose() { }
        public override string ToString() { return name; }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    // The player's loop (not Unity API): a host loads a scene, builds its objects, then runs frames.
    public static class Engine
    {
        public const float frameTime = 0.02f;
        public static bool quitting { get; internal set; }
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(float at, MonoBehaviour owner, IEnumerator routine)> waiting = new List<(float, MonoBehaviour, IEnumerator)>();
        static int frames;

        internal static List<GameObject> Active() { return objects.Where(g => g.activeInHierarchy).ToList(); }

        static List<MonoBehaviour> Behaviours() { return Active().SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.enabled).ToList(); }

        // Starts the player on a scene: what an earlier scene left is gone, and the clock starts at 0.
        public static void Load(string level)
        {
            objects.ToList().ForEach(Object.Destroy);
            waiting.Clear();
            AndroidJavaObject.calls.Clear();
            Application.loadedLevelName = level;
            quitting = false;
            frames = 0;
            Time.timeSinceLevelLoad = 0;
        }

        // Runs a coroutine to its next yield; one that waits is resumed by Frame when its time has come.
        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (!routine.MoveNext()) return;
            var wait = routine.Current as WaitForSeconds;
            waiting.Add((Time.timeSinceLevelLoad + (wait == null ? 0 : wait.seconds), owner, routine));
        }

        public static void Frame()
        {
            frames++;
            Time.timeSinceLevelLoad = frames * frameTime;
            var behaviours = Behaviours();
            foreach (var b in behaviours.Where(b => !b.started && b != null))
            {
                b.started = true;
                b.Send("Start", null);
            }
            foreach (var b in behaviours.Where(b => b != null)) b.Send("Update", null);
            foreach (var w in waiting.Where(w => w.at <= Time.timeSinceLevelLoad).ToList())
            {
                waiting.Remove(w);
                if (w.owner != null) Resume(w.owner, w.routine);
            }
            GUI.drawn.Clear();
            Behaviours().ForEach(b => b.Send("OnGUI", null));
            GUI.clicked = null;
            Input.mouseDown = Input.mouseUp = false;
            Input.keyDown = Input.keyUp = null;
        }

        // Sends a message by name to every enabled behaviour of the active objects.
        public static void Send(string message, object value = null)
        {
            Behaviours().ForEach(b => b.Send(message, value));
        }
    }
}
