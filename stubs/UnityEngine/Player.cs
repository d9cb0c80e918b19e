// Stand-in for the Unity engine: the player loop and the console host that stands in for the
// screen, the touch screen and the speaker. Not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// Runs scenes as a loop of whole frames driven by text commands. Run opens the first scene,
    /// click, touch, slide and wait step frames, and screen prints the UI. Frame calls the scripts'
    /// messages by reflection in a set order and steps coroutines. Queued destroys, finished loads
    /// and the next scene's opening come last in the frame.
    /// </summary>
    public static class Player
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        private static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static readonly List<Action> later = new List<Action>();
        internal static bool loading;
        /// <summary>Set by Application.Quit and the quit command: the loop ends.</summary>
        public static bool quit;
        internal static string nextscene;
        /// <summary>How many exceptions the scripts have thrown.</summary>
        public static int errors;
        /// <summary>Where sounds and the screen are written.</summary>
        public static TextWriter Out = Console.Out;

        internal static MethodInfo Message(Type type, string name)
        {
            if (!messages.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null; t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(k => k.Name == name && !k.IsAbstract);
                }
                messages[(type, name)] = m;
            }
            return m;
        }

        internal static void Send(MonoBehaviour b, string name, params object[] args)
        {
            MethodInfo m = Message(b.GetType(), name);
            if (m != null && m.GetParameters().Length == args.Length)
            {
                try
                {
                    m.Invoke(b, args);
                }
                catch (TargetInvocationException e)
                {
                    // As in Unity, an exception in one script is logged and the frame goes on.
                    errors++;
                    Debug.Log(e.InnerException);
                }
            }
        }

        /// <summary>The scene's objects in hierarchy order; active ones only if asked.</summary>
        internal static List<GameObject> SceneObjects(bool activeOnly)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject root in all.Where(g => g.transform.parent == null && g.scene).ToList())
            {
                Walk(root, activeOnly, list);
            }
            return list;
        }

        private static void Walk(GameObject go, bool activeOnly, List<GameObject> list)
        {
            if (go.destroyed || (activeOnly && !go.activeSelf))
            {
                return;
            }
            list.Add(go);
            foreach (Transform child in go.transform.children.ToList())
            {
                Walk(child.gameObject, activeOnly, list);
            }
        }

        private static IEnumerable<MonoBehaviour> Behaviours()
        {
            return SceneObjects(true).SelectMany(g => g.components.OfType<MonoBehaviour>().ToList());
        }

        /// <summary>Awake for each component of an object just made or activated.</summary>
        internal static void AwakeTree(GameObject go)
        {
            if (loading)
            {
                return;
            }
            List<GameObject> list = new List<GameObject>();
            Walk(go, true, list);
            foreach (MonoBehaviour b in list.SelectMany(g => g.components.OfType<MonoBehaviour>().ToList()))
            {
                if (!b.awoken && !b.destroyed)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
            }
        }

        /// <summary>Runs at the start of the next frame, as an outside SDK's callback.</summary>
        public static void Later(Action call)
        {
            later.Add(call);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine, methodname = name };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        private static void Step(Coroutine c)
        {
            if (c.done || !c.routine.MoveNext())
            {
                c.done = true;
                return;
            }
            c.waiting = c.routine.Current;
            if (c.waiting is WaitForSeconds w)
            {
                w.until = Time.time + w.seconds;
            }
        }

        private static bool Ready(Coroutine c)
        {
            switch (c.waiting)
            {
                case WaitForSeconds w:
                    return Time.time >= w.until;
                case AsyncOperation op:
                    return op.isDone;
                default:
                    return true;
            }
        }

        /// <summary>Opens a scene at once: the old scene's objects go, the builder makes the new ones.</summary>
        public static void OpenScene(string name)
        {
            foreach (GameObject go in all.Where(g => g.scene && g.transform.parent == null).ToList())
            {
                go.Kill();
            }
            coroutines.Clear();
            touching.Clear();
            loading = true;
            SceneManager.builders[name]();
            loading = false;
            foreach (GameObject root in all.Where(g => g.scene && g.transform.parent == null).ToList())
            {
                AwakeTree(root);
            }
        }

        /// <summary>One frame of 0.02 s: Start, a fixed step (none while the clock is stopped),
        /// triggers, Update, clip events, coroutines, then what was destroyed and a scene to load.</summary>
        public static void Frame()
        {
            Time.time += Time.deltaTime;
            Time.unscaledTime += Time.unscaledDeltaTime;
            foreach (Action call in later.ToList())
            {
                later.Remove(call);
                call();
            }
            foreach (MonoBehaviour b in Behaviours().ToList())
            {
                if (!b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            // FixedUpdate and the physics step run exactly once a frame here, where Unity may run
            // them zero or several times a frame to keep its fixed rate.
            if (Time.timeScale > 0)
            {
                foreach (MonoBehaviour b in Behaviours().Where(k => k.started && k.enabled).ToList())
                {
                    if (!b.destroyed)
                    {
                        Send(b, "FixedUpdate");
                    }
                }
                StepPhysics();
            }
            foreach (MonoBehaviour b in Behaviours().Where(k => k.started && k.enabled).ToList())
            {
                if (!b.destroyed && b.gameObject.activeInHierarchy)
                {
                    Send(b, "Update");
                }
            }
            foreach (Animator a in SceneObjects(true).SelectMany(g => g.components.OfType<Animator>()).Where(k => k.enabled && k.events.Count > 0).ToList())
            {
                a.Step();
            }
            if (Input.touched != null)
            {
                Input.touchleft -= Time.unscaledDeltaTime;
            }
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.owner.destroyed)
                {
                    c.done = true;
                }
                // A coroutine whose object is inactive only pauses here and goes on when the
                // object is active again, whereas Unity stops it for good when the object is
                // deactivated.
                if (!c.done && c.owner.gameObject.activeInHierarchy && Ready(c))
                {
                    Step(c);
                }
            }
            coroutines.RemoveAll(c => c.done);
            foreach (Object o in pendingDestroy.ToList())
            {
                Object.DestroyImmediate(o);
            }
            pendingDestroy.Clear();
            foreach (AsyncOperation op in loads.ToList())
            {
                // A load reaches 0.9 in its first frame and finishes in the first frame where
                // allowSceneActivation is true, with no loading time between.
                op.progress = 0.9f;
                if (op.allowSceneActivation)
                {
                    loads.Remove(op);
                    nextscene = op.scene;
                    op.progress = 1;
                    op.isDone = true;
                }
            }
            if (nextscene != null)
            {
                string scene = nextscene;
                nextscene = null;
                OpenScene(scene);
            }
        }

        /// <summary>
        /// Every pair of overlapping enabled colliders counts as a trigger, with no isTrigger flag
        /// or Rigidbody needed as in Unity. Only OnTriggerEnter is sent, never OnTriggerStay or
        /// OnTriggerExit. Bodies move by gravity and velocity alone and never collide.
        /// </summary>
        private static void StepPhysics()
        {
            List<GameObject> objects = SceneObjects(true);
            foreach (Rigidbody r in objects.Select(g => g.GetComponent<Rigidbody>()).Where(r => r != null))
            {
                if (r.useGravity)
                {
                    r.velocity += new Vector3(0, -9.81f, 0) * Time.step;
                }
                r.transform.position += r.velocity * Time.step;
            }
            List<Collider> colliders = objects.Select(g => g.GetComponent<Collider>()).Where(c => c != null && c.enabled).ToList();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    if (colliders[i].Overlaps(colliders[j]))
                    {
                        now.Add((colliders[i], colliders[j]));
                    }
                }
            }
            foreach ((Collider a, Collider b) in now.Where(p => !touching.Contains(p)).ToList())
            {
                foreach (MonoBehaviour m in a.gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    Send(m, "OnTriggerEnter", b);
                }
                foreach (MonoBehaviour m in b.gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    Send(m, "OnTriggerEnter", a);
                }
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        public static void Wait(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / Time.step) && !quit; i++)
            {
                Frame();
            }
        }

        public static string PathOf(GameObject go)
        {
            return go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
        }

        /// <summary>Presses the Button at a path when it is active and interactable.</summary>
        public static bool Click(string path)
        {
            GameObject go = GameObject.Find(path);
            Button b = go == null ? null : go.GetComponent<Button>();
            if (b == null || !b.interactable || !b.enabled)
            {
                Out.WriteLine("no active button at " + path);
                return false;
            }
            b.onClick.Invoke();
            return true;
        }

        /// <summary>Holds a touch on a world object for that long.</summary>
        public static void Touch(string path, float seconds)
        {
            GameObject go = GameObject.Find(path);
            if (go == null)
            {
                Out.WriteLine("nothing at " + path);
                return;
            }
            Input.touched = go;
            Input.touchleft = seconds;
            Wait(seconds);
            Input.touched = null;
        }

        public static void Slide(string path, float value)
        {
            GameObject go = GameObject.Find(path);
            Slider s = go == null ? null : go.GetComponent<Slider>();
            if (s == null)
            {
                Out.WriteLine("no slider at " + path);
                return;
            }
            s.value = value;
        }

        /// <summary>The renderer's stand-in: every active Text and Button with its path, and the
        /// world objects that can be touched, in parentheses.</summary>
        public static void Screen()
        {
            foreach (GameObject go in SceneObjects(true))
            {
                Button b = go.GetComponent<Button>();
                Text t = go.GetComponent<Text>();
                Collider c = go.GetComponent<Collider>();
                if (c != null && c.enabled && go.tag == "Enemy")
                {
                    Out.WriteLine("(" + PathOf(go) + ")");
                }
                if (b != null)
                {
                    Out.WriteLine("[" + PathOf(go) + "]" + (b.interactable ? string.Empty : " (off)"));
                }
                if (t != null && t.text.Length > 0)
                {
                    Out.WriteLine(PathOf(go) + ": " + t.text.Replace("\n", " "));
                }
            }
        }

        /// <summary>Opens the first scene, then reads one command a line until quit or the end of input.</summary>
        public static void Run(string firstScene, TextReader input)
        {
            OpenScene(firstScene);
            Frame();
            string line;
            while (!quit && (line = input.ReadLine()) != null)
            {
                string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (w.Length == 0)
                {
                    continue;
                }
                try
                {
                    switch (w[0])
                    {
                        case "click" when w.Length == 2:
                            if (Click(w[1]))
                            {
                                Frame();
                            }
                            break;
                        case "touch" when w.Length == 3:
                            Touch(w[1], float.Parse(w[2], CultureInfo.InvariantCulture));
                            break;
                        case "slide" when w.Length == 3:
                            Slide(w[1], float.Parse(w[2], CultureInfo.InvariantCulture));
                            Frame();
                            break;
                        case "wait" when w.Length == 2:
                            Wait(float.Parse(w[1], CultureInfo.InvariantCulture));
                            break;
                        case "screen":
                            Screen();
                            break;
                        case "quit":
                            quit = true;
                            break;
                        default:
                            Out.WriteLine("unknown command: " + line);
                            break;
                    }
                }
                catch (Exception e)
                {
                    Out.WriteLine("error: " + (e.InnerException ?? e).Message);
                    Debug.Log(e);
                }
            }
        }
    }
}
