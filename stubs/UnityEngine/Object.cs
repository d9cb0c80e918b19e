// Stand-in for the Unity engine: objects, components and the scene hierarchy. It is not Unity; it
// holds only what the game's scripts call, doing what they rely on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }

    public class Object
    {
        internal bool destroyed;
        private string objname = string.Empty;

        public virtual string name
        {
            get { return objname; }
            set { objname = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed;
            bool bn = b is null || b.destroyed;
            if (an || bn)
            {
                return an && bn;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !(o is null) && !o.destroyed;
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return name;
        }

        public static Object Instantiate(Object original)
        {
            return Cloner.Instantiate(original, null);
        }

        /// <summary>
        /// The rotation argument is ignored here, while Unity applies it to the copy.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Instantiate(original, position);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Instantiate(original, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Instantiate(original, position);
        }

        /// <summary>Destroyed at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj)
            {
                Player.pendingDestroy.Add(obj);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!obj)
            {
                return;
            }
            if (obj is GameObject go)
            {
                go.Kill();
            }
            else if (obj is Component c)
            {
                // Removing a script this way sends it no OnDestroy, unlike Kill for a whole
                // object. Unity calls OnDestroy on it.
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else
            {
                obj.destroyed = true;
            }
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Player.SceneObjects(true))
            {
                Component c = go.components.FirstOrDefault(k => type.IsInstanceOfType(k));
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool scene = true;
        private bool activeself = true;
        public string tag = "Untagged";
        /// <summary>
        /// Every object here gets a RectTransform. In Unity only UI objects have one, and others
        /// have a plain Transform.
        /// </summary>
        public RectTransform transform { get; private set; }

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = new RectTransform();
            Attach(transform);
            Player.all.Add(this);
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return activeself; }
        }

        public bool activeInHierarchy
        {
            get { return activeself && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal bool InScene
        {
            get { return !destroyed && transform.root.gameObject.scene; }
        }

        /// <summary>
        /// Turning an object off sends its scripts nothing here, while Unity calls OnDisable on
        /// them.
        /// </summary>
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeself = value;
            if (!was && activeInHierarchy && InScene)
            {
                Player.AwakeTree(this);
            }
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        /// <summary>The object itself first, then its children depth-first.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            // Inactive children are included here. Unity's GetComponentsInChildren and
            // GetComponentInChildren skip them unless asked to include inactive ones.
            List<T> found = new List<T>();
            Collect(transform, found);
            return found.ToArray();
        }

        private static void Collect<T>(Transform t, List<T> found)
        {
            found.AddRange(t.gameObject.components.OfType<T>());
            foreach (Transform child in t.children)
            {
                Collect(child, found);
            }
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => type.IsInstanceOfType(c));
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            Serialized.FillEmpty(c);
            Attach(c);
            if (InScene && activeInHierarchy)
            {
                Player.AwakeTree(this);
            }
            return c;
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string root = name.Split('/')[0];
                foreach (GameObject go in Player.SceneObjects(true).Where(g => g.transform.parent == null && g.name == root))
                {
                    Transform t = go.transform.Find(name.Substring(root.Length + 1));
                    if (t != null && t.gameObject.activeInHierarchy)
                    {
                        return t.gameObject;
                    }
                }
                return null;
            }
            return Player.SceneObjects(true).FirstOrDefault(g => g.name == name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that no object carries gives null here. Unity gives null for a defined tag but
            // throws for one not defined in its tag list.
            return Player.SceneObjects(true).FirstOrDefault(g => g.tag == tag);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Player.SceneObjects(true).Where(g => g.tag == tag).ToArray();
        }

        internal void Kill()
        {
            if (destroyed)
            {
                return;
            }
            foreach (Transform child in transform.children.ToList())
            {
                child.gameObject.Kill();
            }
            transform.SetParent(null);
            foreach (Component c in components)
            {
                if (c is MonoBehaviour b)
                {
                    Player.Send(b, "OnDestroy");
                }
                c.destroyed = true;
            }
            destroyed = true;
            Player.all.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public RectTransform transform
        {
            get { return gameObject.transform; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;

        public bool isActiveAndEnabled
        {
            get { return enabled && gameObject.activeInHierarchy; }
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal string methodname;
        internal IEnumerator routine;
        internal object waiting;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Player.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            IEnumerator routine = (IEnumerator)Player.Message(GetType(), methodName).Invoke(this, null);
            return Player.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in Player.coroutines.Where(k => k.owner == this && k.methodname == methodName))
            {
                c.done = true;
            }
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentt;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 eulerAngles;

        public Transform parent
        {
            get { return parentt; }
            set { SetParent(value); }
        }

        public Transform root
        {
            get { return parentt == null ? this : parentt.root; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Vector3 position
        {
            // World position is the sum of local positions up the chain, ignoring the parents'
            // scale and rotation. In Unity, a parent scaled by 2 doubles its child's offset.
            get { return parentt == null ? localPosition : parentt.position + localPosition; }
            set { localPosition = parentt == null ? value : value - parentt.position; }
        }

        public void SetParent(Transform newparent)
        {
            Vector3 world = position;
            bool was = gameObject.activeInHierarchy;
            if (parentt != null)
            {
                parentt.children.Remove(this);
            }
            parentt = newparent;
            if (newparent != null)
            {
                newparent.children.Add(this);
            }
            position = world;
            if (!was && gameObject.activeInHierarchy && gameObject.InScene)
            {
                Player.AwakeTree(gameObject);
            }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>A child by name, or a path of names below this transform.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }

        public void SetAsLastSibling()
        {
            if (parentt != null)
            {
                parentt.children.Remove(this);
                parentt.children.Add(this);
            }
        }

        public void Translate(Vector3 move)
        {
            localPosition += move;
        }

        public void Translate(float x, float y, float z)
        {
            localPosition += new Vector3(x, y, z);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    /// <summary>Serialized fields as Unity's serializer treats them.</summary>
    internal static class Serialized
    {
        public static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || f.Name.Contains("<"))
                    {
                        continue;
                    }
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                    {
                        yield return f;
                    }
                }
            }
        }

        /// <summary>Lists, arrays and strings start empty, not null.</summary>
        public static void FillEmpty(object c)
        {
            foreach (FieldInfo f in Fields(c.GetType()))
            {
                if (f.GetValue(c) != null)
                {
                    continue;
                }
                if (f.FieldType == typeof(string))
                {
                    f.SetValue(c, string.Empty);
                }
                else if (f.FieldType.IsArray)
                {
                    f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                }
                else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                {
                    f.SetValue(c, Activator.CreateInstance(f.FieldType));
                }
            }
        }
    }

    /// <summary>Instantiate: copies a hierarchy and its components' serialized fields.</summary>
    internal static class Cloner
    {
        public static Object Instantiate(Object original, Vector3? position)
        {
            if (!original)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject src = original is Component oc ? oc.gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            bool was = Player.loading;
            Player.loading = true;
            GameObject copy = Copy(src, null, map);
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    foreach (FieldInfo f in Serialized.Fields(from.GetType()))
                    {
                        f.SetValue(pair.Value, Value(f.GetValue(from), map));
                    }
                }
            }
            copy.name = src.name + "(Clone)";
            copy.scene = true;
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
            }
            Player.loading = was;
            if (!was && copy.activeInHierarchy)
            {
                Player.AwakeTree(copy);
            }
            return map[original];
        }

        private static GameObject Copy(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name);
            go.tag = src.tag;
            go.SetActive(src.activeSelf);
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.SetParent(parent);
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localScale = src.transform.localScale;
            go.transform.eulerAngles = src.transform.eulerAngles;
            go.transform.anchoredPosition = src.transform.anchoredPosition;
            foreach (Component c in src.components.Where(k => !(k is Transform)))
            {
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(nc);
                map[c] = nc;
            }
            foreach (Transform child in src.transform.children)
            {
                Copy(child.gameObject, go.transform, map);
            }
            return go;
        }

        internal static object Value(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case Object o:
                    return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case Array a:
                    Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++)
                    {
                        na.SetValue(Value(a.GetValue(i), map), i);
                    }
                    return na;
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    IList nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object e in l)
                    {
                        nl.Add(Value(e, map));
                    }
                    return nl;
                case UnityEventBase e:
                    return e.Copy(map);
                // An instance of a plain [Serializable] class held in a field ends up shared by
                // the original and the copy here. Unity's Instantiate gives the copy its own
                // instance.
                default:
                    return v;
            }
        }
    }
}
