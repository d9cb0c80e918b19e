// Stand-in for the Unity engine: time, assets, audio, animation, physics, input, files and scenes.
// Not Unity; only what the game's scripts call, doing the work they rely on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Each frame here lasts a fixed 0.02 s, so deltaTime is 0.02 times timeScale (0.01 at
        /// timeScale 0.5) and unscaledDeltaTime is always 0.02. In Unity both are the measured
        /// length of the frame.
        /// </summary>
        public const float step = 0.02f;
        public static float timeScale = 1;
        /// <summary>Game time (scaled) and real time since the player started.</summary>
        public static float time;
        public static float unscaledTime;

        public static float deltaTime
        {
            get { return step * timeScale; }
        }

        public static float unscaledDeltaTime
        {
            get { return step; }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Application
    {
        public static string persistentDataPath = Path.Combine(Directory.GetCurrentDirectory(), "save");

        public static string dataPath
        {
            get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); }
        }

        public static void Quit()
        {
            // Only raises Player's quit flag, while Unity's Quit ends the application.
            Player.quit = true;
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
        public float length;

        /// <summary>A blank clip of the given length: missing sound.</summary>
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static string Root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        /// <summary>Registers a prefab or a clip under its path: the host's part.</summary>
        public static void Add(string path, Object asset)
        {
            assets[path.ToLowerInvariant()] = asset;
            if (asset is GameObject go)
            {
                go.scene = false;
            }
        }

        public static Object Load(string path)
        {
            if (assets.TryGetValue(path.ToLowerInvariant(), out Object asset))
            {
                return asset;
            }
            string dir = Path.GetDirectoryName(Path.Combine(Root, path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir).FirstOrDefault(f =>
                string.Equals(Path.GetFileNameWithoutExtension(f), Path.GetFileName(path), StringComparison.OrdinalIgnoreCase)) : null;
            if (file != null)
            {
                return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
            }
            return null;
        }

        public static Object Load(string path, Type type)
        {
            Object found = Load(path);
            if (found != null && type.IsInstanceOfType(found))
            {
                return found;
            }
            // A missing asset, or one of another type, gives a blank object named after the last
            // part of the path here (for clips, an AudioClip one second long). Unity's
            // Resources.Load returns null instead.
            Object blank;
            if (type == typeof(GameObject))
            {
                blank = new GameObject(Path.GetFileName(path)) { scene = false };
            }
            else if (type == typeof(AudioClip))
            {
                blank = new AudioClip(Path.GetFileName(path), 1);
            }
            else
            {
                blank = (Object)Activator.CreateInstance(type, true);
            }
            blank.name = Path.GetFileName(path);
            return blank;
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        private float playstart = -1;

        public bool isPlaying
        {
            get { return clip != null && playstart >= 0 && Time.unscaledTime - playstart < clip.length; }
        }

        /// <summary>
        /// Play and PlayOneShot print the clip's name instead of making sound. isPlaying follows
        /// only Play, judged by the clip's length in unscaled time.
        /// </summary>
        public void Play()
        {
            if (clip != null)
            {
                playstart = Time.unscaledTime;
                Player.Out.WriteLine("♪ " + clip.name);
            }
        }

        public void Stop()
        {
            playstart = -1;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1)
        {
            if (clip != null)
            {
                Player.Out.WriteLine("♪ " + clip.name);
            }
        }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime;

        public bool IsName(string name)
        {
            return state == name;
        }
    }

    /// <summary>A clip event: when the clip passes time (seconds, after 0), functionName is sent
    /// to the object's scripts.</summary>
    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    /// <summary>Every state lasts one second of game time. The object's own clip runs from the
    /// start for length seconds, looping if asked, and sends its events.</summary>
    public class Animator : Behaviour
    {
        private string state = string.Empty;
        private float since;
        public float length = 1;
        public bool loop;
        public List<AnimationEvent> events = new List<AnimationEvent>();
        private float played;

        /// <summary>One frame of the clip: the events it passes are sent.</summary>
        internal void Step()
        {
            float from = played;
            played += Time.deltaTime;
            Send(from, Math.Min(played, length));
            if (loop && played >= length)
            {
                played -= length;
                Send(0, played);
            }
        }

        private void Send(float from, float to)
        {
            foreach (AnimationEvent e in events.Where(k => k.time > from && k.time <= to).ToList())
            {
                foreach (MonoBehaviour b in gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    Player.Send(b, e.functionName);
                }
            }
        }

        public void Play(string stateName)
        {
            state = stateName;
            since = Time.time;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { state = state, normalizedTime = Time.time - since };
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        public Sprite sprite;
        public Vector3 size = new Vector3(1, 1, 0);

        public Bounds bounds
        {
            // The bounds carry only a size and are centred on the origin. Unity's Renderer.bounds
            // is centred on where the object is in the world.
            get { return new Bounds { size = size }; }
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public Vector3 size = new Vector3(1, 1, 1);

        /// <summary>
        /// Both tests compare boxes in x and y only, ignoring z, rotation and scale. A Unity
        /// BoxCollider is a three-dimensional box that follows its transform.
        /// </summary>
        internal bool Contains(Vector3 p)
        {
            Vector3 c = transform.position;
            return Math.Abs(p.x - c.x) <= size.x / 2 && Math.Abs(p.y - c.y) <= size.y / 2;
        }

        internal bool Overlaps(Collider o)
        {
            Vector3 a = transform.position;
            Vector3 b = o.transform.position;
            return Math.Abs(a.x - b.x) <= (size.x + o.size.x) / 2 && Math.Abs(a.y - b.y) <= (size.y + o.size.y) / 2;
        }
    }

    public class BoxCollider : Collider
    {
    }

    /// <summary>Gravity pulls it down each fixed step.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;

        public void AddForce(float x, float y, float z)
        {
            AddForce(new Vector3(x, y, z));
        }

        /// <summary>
        /// Adds force times 0.02 to velocity with no mass involved, while Unity divides the force
        /// by the body's mass.
        /// </summary>
        public void AddForce(Vector3 force)
        {
            velocity += force * Time.step;
        }
    }

    /// <summary>The screen is the world seen by the camera, 100 pixels a unit, centred at 640x360.</summary>
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3(d.x * 100 + 640, d.y * 100 + 360, d.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 world = transform.position + new Vector3((position.x - 640) / 100, (position.y - 360) / 100, 0);
            return new Ray { origin = world, direction = new Vector3(0, 0, 1) };
        }
    }

    public static class Physics
    {
        /// <summary>
        /// The ray's direction is ignored: it hits the first enabled collider, in scene order,
        /// whose box holds the ray's origin. Unity's Raycast follows the ray and gives the nearest
        /// hit.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            foreach (GameObject go in Player.SceneObjects(true))
            {
                Collider c = go.GetComponent<Collider>();
                if (c != null && c.enabled && c.Contains(ray.origin))
                {
                    hit = new RaycastHit { collider = c };
                    return true;
                }
            }
            hit = new RaycastHit();
            return false;
        }
    }

    /// <summary>The mouse answers from the host's touch: held on an object for some seconds.</summary>
    public static class Input
    {
        internal static GameObject touched;
        internal static float touchleft;

        public static bool GetMouseButton(int button)
        {
            return button == 0 && touched != null && touchleft > 0;
        }

        public static Vector3 mousePosition
        {
            get { return touched != null && Camera.main != null ? Camera.main.WorldToScreenPoint(touched.transform.position) : new Vector3(); }
        }
    }

    public class WWW
    {
        private readonly System.Threading.Tasks.Task<byte[]> load;

        /// <summary>Reads a file in the background: "jar:file://X!/Y" is the file X/Y.</summary>
        public WWW(string url)
        {
            string path = url.Replace("jar:file://", string.Empty).Replace("file://", string.Empty).Replace("!/", "/");
            load = System.Threading.Tasks.Task.Run(() => File.ReadAllBytes(path));
        }

        public bool isDone
        {
            get { return load.IsCompleted; }
        }

        /// <summary>Empty until the read is done.</summary>
        public byte[] bytes
        {
            get { return isDone ? load.Result : new byte[0]; }
        }

        public string text
        {
            get { return System.Text.Encoding.UTF8.GetString(bytes); }
        }
    }

    /// <summary>JSON over the public and [SerializeField] fields of [Serializable] classes.</summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            return Write(obj).ToJsonString();
        }

        public static T FromJson<T>(string json)
        {
            return (T)Read(JsonNode.Parse(json), typeof(T));
        }

        private static bool Plain(Type t)
        {
            return t.IsPrimitive || t == typeof(string) || t.IsEnum || t.IsArray
                || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                || (t.IsDefined(typeof(SerializableAttribute)) && !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t));
        }

        private static JsonNode Write(object v)
        {
            switch (v)
            {
                case null:
                    return null;
                case string s:
                    return JsonValue.Create(s);
                case bool b:
                    return JsonValue.Create(b);
                case Enum e:
                    return JsonValue.Create(Convert.ToInt32(e));
                case float f:
                    return JsonValue.Create(f);
                case double d:
                    return JsonValue.Create(d);
                case IConvertible c when v.GetType().IsPrimitive:
                    return JsonValue.Create(c.ToInt64(null));
                case IList l:
                    JsonArray a = new JsonArray();
                    foreach (object e in l)
                    {
                        a.Add(Write(e));
                    }
                    return a;
                default:
                    JsonObject o = new JsonObject();
                    foreach (FieldInfo f in Serialized.Fields(v.GetType()).Where(k => Plain(k.FieldType)))
                    {
                        o[f.Name] = Write(f.GetValue(v));
                    }
                    return o;
            }
        }

        private static object Read(JsonNode n, Type t)
        {
            if (n == null)
            {
                return t.IsValueType ? Activator.CreateInstance(t) : null;
            }
            if (t == typeof(string))
            {
                return n.GetValue<string>();
            }
            if (t == typeof(bool))
            {
                return n.GetValue<bool>();
            }
            if (t == typeof(float) || t == typeof(double))
            {
                return Convert.ChangeType(n.GetValue<double>(), t);
            }
            if (t.IsPrimitive)
            {
                return Convert.ChangeType(n.GetValue<decimal>(), t);
            }
            if (t.IsEnum)
            {
                return Enum.ToObject(t, n.GetValue<int>());
            }
            if (t.IsArray)
            {
                JsonArray a = n.AsArray();
                Array arr = Array.CreateInstance(t.GetElementType(), a.Count);
                for (int i = 0; i < a.Count; i++)
                {
                    arr.SetValue(Read(a[i], t.GetElementType()), i);
                }
                return arr;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList l = (IList)Activator.CreateInstance(t);
                foreach (JsonNode e in n.AsArray())
                {
                    l.Add(Read(e, t.GetGenericArguments()[0]));
                }
                return l;
            }
            object o = t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            JsonObject jo = n.AsObject();
            foreach (FieldInfo f in Serialized.Fields(t).Where(k => Plain(k.FieldType)))
            {
                if (jo.TryGetPropertyValue(f.Name, out JsonNode fv))
                {
                    f.SetValue(o, Read(fv, f.FieldType));
                }
            }
            return o;
        }
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        internal float until = -1;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        public float progress;
        public bool allowSceneActivation = true;
        public bool isDone;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        /// <summary>Registers what makes a scene's objects: the host's part.</summary>
        public static void Add(string name, Action builder)
        {
            builders[name] = builder;
        }

        /// <summary>Replaces the scene's objects at the end of the frame.</summary>
        public static void LoadScene(string name)
        {
            Player.nextscene = name;
        }

        /// <summary>Progress stops at 0.9 while allowSceneActivation is false.</summary>
        public static AsyncOperation LoadSceneAsync(string name)
        {
            AsyncOperation op = new AsyncOperation { scene = name };
            Player.loads.Add(op);
            return op;
        }
    }
}
