// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement, UnityEngine.Video).
// Not the engine: only the members that the wallpaper's scripts call, and a small player loop that
// the host drives frame by frame, so that the scripts run as they would on the phone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public override string ToString() => $"({x:F3}, {y:F3})";
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static bool operator ==(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return d.x * d.x + d.y * d.y + d.z * d.z < 1e-10f;
        }

        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object other) => other is Vector3 v && this == v;
        public override int GetHashCode() => (x, y, z).GetHashCode();
        public override string ToString() => $"({x:F3}, {y:F3}, {z:F3})";
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1;
    }

    public class GameObject
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public string name;
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        // Calls the method of that name on every behaviour of this object, as UnitySendMessage does.
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo method = behaviour.GetType().GetMethod(methodName, PlayerLoop.Flags);
                if (method != null)
                {
                    received = true;
                    PlayerLoop.Call(behaviour, method, method.GetParameters().Length == 0 ? null : new[] { value });
                }
            }
            if (!received)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // Takes a name or a path such as "Bottom/on".
        public static GameObject Find(string name) => all.FirstOrDefault(go => go.Has(name));

        bool Has(string path)
        {
            int slash = path.LastIndexOf('/');
            if (slash < 0)
                return name == path;
            return name == path.Substring(slash + 1) && transform.parent != null && transform.parent.gameObject.Has(path.Substring(0, slash));
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;

        public void StartCoroutine(IEnumerator routine) => PlayerLoop.StartCoroutine(this, routine);
        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        Vector3 angles;
        public Transform parent;
        public Vector3 localPosition;

        public Vector3 position
        {
            // Only the parent's offset is added; unlike Unity, the parent's rotation and scale do
            // not affect the world position.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        // Read back in [0, 360), as the engine reads them back from its rotation.
        public Vector3 localEulerAngles
        {
            get => angles;
            // Each axis is only wrapped. Unity converts through a quaternion, so it can read back
            // a different but equivalent set of angles.
            set => angles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z));
        }

        static float Wrap(float angle) => (angle % 360 + 360) % 360;
    }

    public class Texture
    {
        public string name;
    }

    public class Texture2D : Texture
    {
    }

    public class Shader
    {
        public string name;

        /// <summary>
        /// This stub returns a shader for any name. Unity returns null when no shader of that name
        /// exists.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        public Texture mainTexture;
        public Shader shader;

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public void SetFloat(string name, float value) => properties[name] = value;
        public void SetVector(string name, Vector2 value) => properties[name] = value;
        public void SetTexture(string name, Texture value) => properties[name] = value;
        public float GetFloat(string name) => Get<float>(name);
        public Vector2 GetVector(string name) => Get<Vector2>(name);
        public Texture GetTexture(string name) => Get<Texture>(name);
        T Get<T>(string name) => properties.TryGetValue(name, out object value) ? (T) value : default;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material(Shader.Find("Standard"));

        /// <summary>
        /// Both properties share one object. In Unity, reading material gives the renderer its own
        /// copy of the shared material.
        /// </summary>
        public Material sharedMaterial
        {
            get => material;
            set => material = value;
        }
    }

    public class ParticleSystemRenderer : Renderer
    {
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    // A pinhole camera at its position looking along +z: 60 degrees of vertical view on 1080 x 1920 pixels.
    public class Camera : Behaviour
    {
        const float Width = 1080;
        const float Height = 1920;
        static readonly float focal = Height / 2 / MathF.Tan(MathF.PI / 6);

        public static Camera main => GameObject.all.Select(go => go.GetComponent<Camera>()).FirstOrDefault(camera => camera != null);

        /// <summary>
        /// The transform's rotation is ignored here, unlike Unity, where the camera looks along its
        /// own forward direction.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3(Width / 2 + focal * d.x / d.z, Height / 2 + focal * d.y / d.z, d.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return transform.position + new Vector3((position.x - Width / 2) * position.z / focal, (position.y - Height / 2) * position.z / focal, position.z);
        }
    }

    public class Gyroscope
    {
        public bool enabled;
        public float updateInterval;
        public Vector3 rotationRate;
    }

    // The device: what the host sets is what the scripts read.
    public static class Input
    {
        public static readonly Gyroscope gyro = new Gyroscope();
        public static Vector3 mousePosition;
    }

    public static class SystemInfo
    {
        public static bool supportsGyroscope;
    }

    public class WaitForFixedUpdate
    {
    }

    // Reads the file that a file:// URL names.
    public class WWW : IDisposable
    {
        public string error;
        public Texture2D texture;

        public WWW(string url)
        {
            string file = url.Substring("file://".Length);
            try
            {
                File.ReadAllBytes(file);
                texture = new Texture2D { name = Path.GetFileName(file) };
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public void Dispose()
        {
        }
    }

    // The pictures in the project's Resources folder, which the build copies beside the binaries.
    public static class Resources
    {
        public static Texture Load(string path)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? null : new Texture2D { name = Path.GetFileNameWithoutExtension(file) };
        }

        public static void UnloadUnusedAssets()
        {
        }
    }

    // Kept for the life of the process, across scene loads.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static void SetString(string key, string value) => prefs[key] = value;
        public static string GetString(string key) => prefs.TryGetValue(key, out object value) ? value as string ?? "" : "";
        public static void SetFloat(string key, float value) => prefs[key] = value;
        public static float GetFloat(string key) => prefs.TryGetValue(key, out object value) && value is float f ? f : 0;
        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static void DeleteAll() => prefs.Clear();
    }

    public static class AndroidJNIHelper
    {
        public static bool debug;
    }

    // Stands in for the Android app: prints what it is told.
    public class AndroidJavaClass : IDisposable
    {
        readonly string className;

        public AndroidJavaClass(string className)
        {
            this.className = className;
        }

        public void CallStatic(string methodName, params object[] args) => Console.WriteLine("Android: " + className + "." + methodName + "(" + string.Join(", ", args) + ")");

        public void Dispose()
        {
        }
    }

    // The engine's frame, which the host calls once a frame, and the finger, which it puts down and lifts.
    public static class PlayerLoop
    {
        internal const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly List<(MonoBehaviour owner, IEnumerator routine, int frame)> coroutines = new List<(MonoBehaviour, IEnumerator, int)>();
        static int frameCount;
        static double fixedTimeLeft;
        static bool fingerDown;

        public static void Frame(float seconds)
        {
            frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            // Unity calls Awake as soon as a component is added, and calls Start only on enabled
            // behaviours. Here both wait for the next frame, and Start runs even on disabled
            // behaviours.
            List<MonoBehaviour> awaking = Behaviours().Where(behaviour => !behaviour.awoken).ToList();
            awaking.ForEach(behaviour => behaviour.awoken = true);
            awaking.ForEach(behaviour => Call(behaviour, "Awake"));
            awaking.ForEach(behaviour => Call(behaviour, "Start"));
            for (fixedTimeLeft += Time.deltaTime; fixedTimeLeft >= Time.fixedDeltaTime - 1e-6; fixedTimeLeft -= Time.fixedDeltaTime)
                Each("FixedUpdate", true);
            // Unity sends the mouse events only to the object under the pointer that has a
            // collider. Here every woken behaviour gets them.
            if (fingerDown)
                Each("OnMouseDrag", false);
            Each("Update", true);
            List<(MonoBehaviour owner, IEnumerator routine, int frame)> running = coroutines.ToList();
            coroutines.Clear();
            foreach (var coroutine in running)
            {
                if (coroutine.frame == frameCount)
                    coroutines.Add(coroutine);
                else if ((coroutine.owner == null || GameObject.all.Contains(coroutine.owner.gameObject)) && Step(coroutine.routine))
                    coroutines.Add((coroutine.owner, coroutine.routine, frameCount));
            }
        }

        public static void Touch(bool down)
        {
            fingerDown = down;
            Each(down ? "OnMouseDown" : "OnMouseUp", false);
        }

        // Runs the routine to its first yield, then on later frames; a routine with no owner is the tween library's.
        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (Step(routine))
                coroutines.Add((owner, routine, frameCount));
        }

        internal static void Call(MonoBehaviour behaviour, MethodInfo method, object[] args)
        {
            try
            {
                if (method.Invoke(behaviour, args) is IEnumerator routine)
                    StartCoroutine(behaviour, routine);
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours() => GameObject.all.SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();

        static void Each(string methodName, bool enabledOnly)
        {
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour.awoken && (behaviour.enabled || !enabledOnly))
                    Call(behaviour, methodName);
            }
        }

        static void Call(MonoBehaviour behaviour, string methodName)
        {
            MethodInfo method = behaviour.GetType().GetMethod(methodName, Flags);
            if (method != null)
                Call(behaviour, method, null);
        }

        /// <summary>
        /// The yielded value is never looked at, so every yield waits exactly one frame. Unity
        /// resumes a yielded WaitForFixedUpdate after the next fixed step and runs a yielded
        /// IEnumerator as a nested routine.
        /// </summary>
        static bool Step(IEnumerator routine)
        {
            try
            {
                return routine.MoveNext();
            }
            catch (Exception e)
            {
                LogException(e);
                return false;
            }
        }

        static void LogException(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null)
                e = e.InnerException;
            Debug.LogError(e.GetType().Name + ": " + e.Message);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        // The host's build settings: each scene by build index, built in code.
        public static readonly List<(string name, Action build)> buildSettings = new List<(string, Action)>();
        static Scene active;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName) => LoadScene(buildSettings.FindIndex(scene => scene.name == sceneName));

        public static void LoadScene(int sceneBuildIndex)
        {
            (string name, Action build) scene = buildSettings[sceneBuildIndex];
            // Objects are dropped and the new scene is built at once. Unity finishes the load in
            // the next frame and calls OnDestroy on the old objects.
            GameObject.all.Clear();
            active = new Scene { name = scene.name, buildIndex = sceneBuildIndex };
            scene.build();
        }
    }
}

namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public string url;
        public bool isPlaying { get; private set; }
        public event Action<VideoPlayer> prepareCompleted;

        public void Prepare()
        {
            // The event is raised synchronously inside Prepare and only for an existing local
            // file. Unity prepares asynchronously and raises it later.
            if (File.Exists(url))
                prepareCompleted?.Invoke(this);
            else
                Debug.LogError("VideoPlayer cannot prepare " + url);
        }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}
