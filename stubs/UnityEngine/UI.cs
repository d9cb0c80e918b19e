// Stand-in for the Unity engine: events and the UI components. Not Unity; only what the game's
// scripts call, doing the work they rely on.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    /// <summary>
    /// Events and UI components keep their state in plain fields. An event calls its persistent
    /// calls first, then its run-time listeners. Graphic works out its faded alpha from the clock,
    /// and Text builds its mesh as soon as its text is set.
    /// </summary>
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// Persistent calls are those a scene or prefab gives (target, method, arguments); Instantiate
    /// copies them, pointing targets inside the copy at their copies. Listeners added at run time
    /// are not copied, as in Unity.
    /// </summary>
    public abstract class UnityEventBase
    {
        private class Call
        {
            public Object target;
            public string method;
            public object[] args;
        }

        private List<Call> persistent = new List<Call>();

        public void AddPersistentListener(Object target, string method, params object[] args)
        {
            persistent.Add(new Call { target = target, method = method, args = args });
        }

        internal UnityEventBase Copy(Dictionary<Object, Object> map)
        {
            UnityEventBase e = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            e.persistent = persistent.Select(c => new Call { target = (Object)Cloner.Value(c.target, map), method = c.method,
                args = c.args.Select(a => Cloner.Value(a, map)).ToArray() }).ToList();
            return e;
        }

        protected void InvokePersistent(object dynamic, bool hasDynamic)
        {
            foreach (Call c in persistent.ToList())
            {
                object[] args = c.args.Length == 0 && hasDynamic ? new[] { dynamic } : c.args;
                MethodInfo m = c.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                    .First(k => k.Name == c.method && k.GetParameters().Length == args.Length
                        && k.GetParameters().Zip(args, (p, a) => a == null || p.ParameterType.IsInstanceOfType(a)).All(ok => ok));
                m.Invoke(c.target, args);
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            InvokePersistent(null, false);
            foreach (UnityAction a in listeners.ToList())
            {
                a();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0, true);
            foreach (UnityAction<T0> a in listeners.ToList())
            {
                a(arg0);
            }
        }
    }
}

namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }

    /// <summary>Shows a Graphic: GetAlpha is the alpha that CrossFadeAlpha fades.</summary>
    public class CanvasRenderer
    {
        private readonly UI.Graphic graphic;

        internal CanvasRenderer(UI.Graphic graphic)
        {
            this.graphic = graphic;
        }

        public float GetAlpha()
        {
            return graphic.alpha;
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    /// <summary>CrossFadeAlpha fades the rendered alpha over time; color itself is left as set.</summary>
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        private float fadefrom = 1;
        private float fadeto = 1;
        private float fadestart;
        private float fadetime;
        private bool fadereal;

        internal float alpha
        {
            get
            {
                float now = fadereal ? Time.unscaledTime : Time.time;
                float k = fadetime <= 0 ? 1 : Math.Min(1, (now - fadestart) / fadetime);
                return fadefrom + (fadeto - fadefrom) * k;
            }
        }

        public CanvasRenderer canvasRenderer
        {
            // Gives a new CanvasRenderer on each get, where Unity gives the same component each
            // time; only GetAlpha is there.
            get { return new CanvasRenderer(this); }
        }

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            fadefrom = this.alpha;
            fadeto = alpha;
            fadereal = ignoreTimeScale;
            fadestart = ignoreTimeScale ? Time.unscaledTime : Time.time;
            fadetime = duration;
        }
    }

    /// <summary>Rebuilds its mesh, a quad of six vertices a character, when its text changes.</summary>
    public class Text : Graphic
    {
        [SerializeField]
        private string m_Text = string.Empty;
        public List<UIVertex> mesh = new List<UIVertex>();

        public string text
        {
            get { return m_Text; }
            // The mesh is built at once with the current color, and a later color change does not
            // rebuild it, where Unity marks the vertices dirty.
            set
            {
                m_Text = value ?? string.Empty;
                VertexHelper vh = new VertexHelper();
                for (int i = 0; i < m_Text.Length; i++)
                {
                    foreach (Vector2 corner in new[] { new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0), new Vector2(1, 0), new Vector2(0, 0), new Vector2(0, 1) })
                    {
                        vh.verts.Add(new UIVertex { position = new Vector3(i + corner.x, corner.y, 0), color = color });
                    }
                }
                foreach (BaseMeshEffect effect in gameObject.GetComponents<BaseMeshEffect>())
                {
                    effect.ModifyMesh(vh);
                }
                mesh = vh.verts;
            }
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        /// <summary>
        /// A plain field with no clamp, where Unity keeps fillAmount between 0 and 1.
        /// </summary>
        public float fillAmount = 1;

        /// <summary>
        /// Empty in this stub; Unity sizes the RectTransform to the sprite.
        /// </summary>
        public void SetNativeSize()
        {
        }
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : MonoBehaviour
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField]
        private float m_Value;
        [SerializeField]
        private float m_MaxValue = 1;
        public SliderEvent onValueChanged = new SliderEvent();

        public float maxValue
        {
            get { return m_MaxValue; }
            set
            {
                m_MaxValue = value;
                this.value = m_Value;
            }
        }

        public float value
        {
            get { return m_Value; }
            set
            {
                // The minimum is fixed at 0, and there is no minValue or wholeNumbers as in Unity.
                float v = Math.Max(0, Math.Min(m_MaxValue, value));
                if (v != m_Value)
                {
                    m_Value = v;
                    onValueChanged.Invoke(v);
                }
            }
        }
    }

    public class VertexHelper
    {
        internal List<UIVertex> verts = new List<UIVertex>();

        public int currentVertCount
        {
            get { return verts.Count; }
        }

        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            stream.AddRange(verts);
        }

        public void Clear()
        {
            verts = new List<UIVertex>();
        }

        public void AddUIVertexTriangleStream(List<UIVertex> stream)
        {
            verts.AddRange(stream);
        }
    }

    public abstract class BaseMeshEffect : MonoBehaviour
    {
        public bool IsActive()
        {
            return isActiveAndEnabled;
        }

        public abstract void ModifyMesh(VertexHelper vh);
    }
}
