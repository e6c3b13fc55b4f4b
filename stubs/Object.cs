// Stands in for the Unity engine: objects, game objects, components and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class Object
    {
        public string name;
        internal bool m_destroyed;
        static int s_count;
        internal readonly int m_id = ++s_count;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object => Host.Copy(original, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Host.Copy(original, parent, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => Host.Copy(original, null, (position, rotation));
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
            => Host.Copy(original, parent, (position, rotation));
        public static void Destroy(Object obj) => Destroy(obj, 0);
        public static void Destroy(Object obj, float t)
        {
            if (obj)
            {
                Host.s_destroys.Add((obj, Time.time + t));
            }
        }
        /// <summary>
        /// The cast throws for a component, which Unity accepts, and any object's root is kept
        /// here, while Unity only does this for root objects.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).transform.root.gameObject.m_kept = true;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_active = true;
        internal bool m_kept;
        internal bool m_prefab;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            m_components.Add(new Transform { m_gameObject = this });
            Host.s_roots.Add(this);
        }

        public Transform transform => (Transform)m_components[0];
        public GameObject gameObject => this;
        public bool activeSelf => m_active;
        public bool activeInHierarchy => m_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool InScene => !m_destroyed && !transform.root.gameObject.m_prefab;

        public void SetActive(bool value)
        {
            m_active = value;
            if (value)
            {
                Host.Wake(this);
            }
        }
        public bool CompareTag(string t) => tag == t;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.m_gameObject = this;
            m_components.Add(c);
            Host.Wake(this);
            return c;
        }
        public T GetComponent<T>() => m_components.OfType<T>().FirstOrDefault();
        /// <summary>
        /// Inactive objects are searched as well here, while Unity's GetComponentInChildren skips
        /// them by default.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.m_children)
            {
                if (found != null)
                {
                    break;
                }
                found = child.gameObject.GetComponentInChildren<T>();
            }
            return found;
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;
        public GameObject gameObject => m_gameObject;
        public Transform transform => m_gameObject.transform;
        public bool CompareTag(string t) => m_gameObject.CompareTag(t);
        public T GetComponent<T>() => m_gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => m_gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken;
        internal bool m_started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { m_owner = this };
            c.m_stack.Push(routine);
            Host.s_coroutines.Add(c);
            c.Run();
            return c;
        }
    }

    public sealed class Transform : Component
    {
        internal readonly List<Transform> m_children = new List<Transform>();
        Transform m_parent;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation;

        public Transform parent => m_parent;
        public Transform root => m_parent == null ? this : m_parent.root;
        public Vector3 position
        {
            // The world position only adds the parents' positions; Unity also applies the parents'
            // rotation and scale.
            get => m_parent == null ? localPosition : m_parent.position + localPosition;
            set => localPosition = m_parent == null ? value : value - m_parent.position;
        }

        public void SetParent(Transform p)
        {
            Vector3 world = position;
            if (m_parent != null)
            {
                m_parent.m_children.Remove(this);
            }
            else
            {
                Host.s_roots.Remove(gameObject);
            }
            m_parent = p;
            if (p != null)
            {
                p.m_children.Add(this);
            }
            else
            {
                Host.s_roots.Add(gameObject);
            }
            position = world;
        }
        /// <summary>
        /// The move ignores the object's rotation, while Unity's Translate moves along the object's
        /// own axes by default.
        /// </summary>
        public void Translate(Vector3 translation) => localPosition += translation;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public sealed class WaitUntil : YieldInstruction
    {
        internal readonly Func<bool> m_predicate;
        public WaitUntil(Func<bool> predicate) { m_predicate = predicate; }
    }

    /// <summary>A running routine: a stack of nested enumerators and what the top one waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal Func<bool> m_until;
        internal int m_frame = -1;
        internal bool Done => m_stack.Count == 0 || !m_owner;

        internal void Run()
        {
            m_frame = Time.frameCount;
            while (m_stack.Count > 0 && m_owner)
            {
                if (m_until != null && !m_until())
                {
                    return;
                }
                m_until = null;
                IEnumerator routine = m_stack.Peek();
                if (!routine.MoveNext())
                {
                    m_stack.Pop();
                    continue;
                }
                switch (routine.Current)
                {
                    case IEnumerator nested:
                        m_stack.Push(nested);
                        continue;
                    case WaitForSeconds wait:
                        // A little under the due time, so that 0.1 s is 6 frames despite rounding.
                        float due = Time.time + wait.m_seconds - 0.001f;
                        m_until = () => Time.time >= due;
                        break;
                    case WaitUntil wait:
                        m_until = wait.m_predicate;
                        break;
                    case Coroutine other:
                        m_until = () => other.Done;
                        break;
                    default:
                        m_until = () => true;
                        break;
                }
                return;
            }
        }
    }
}
