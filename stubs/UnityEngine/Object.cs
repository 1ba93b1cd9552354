// Stand-in for the Unity engine (not the engine): objects, game objects, components, behaviours and
// coroutines, as the scripts use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags { None = 0, DontSave = 52, HideAndDontSave = 61 }

    public class Object
    {
        internal bool m_Destroyed;
        public virtual string name { get; set; }
        public HideFlags hideFlags { get; set; }

        static bool IsNull(Object obj)
        {
            return ReferenceEquals(obj, null) || obj.m_Destroyed;
        }

        // As in the engine, a destroyed object compares equal to null.
        public static implicit operator bool(Object obj) => !IsNull(obj);
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        /// <summary>
        /// Equals is plain reference identity, so a destroyed object does not equal null here.
        /// Unity's Object.Equals matches == and treats a destroyed object as null.
        /// </summary>
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Returns just the name, whereas Unity appends the type in parentheses, as in "name
        /// (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => name;

        /// <summary>
        /// This only sets the destroyed flag. No OnDisable or OnDestroy is sent, and a destroyed
        /// component stays in m_Components, so GetComponent can still return it, unlike in Unity.
        /// </summary>
        public static void DestroyImmediate(Object obj)
        {
            obj.Destroy();
        }

        internal virtual void Destroy()
        {
            m_Destroyed = true;
        }

        // Only objects active in the hierarchy are found.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            // Only components are collected, so FindObjectsOfType<GameObject>() is always empty
            // here, whereas Unity returns the active game objects.
            return GameObject.s_All.Where(g => g.activeInHierarchy).SelectMany(g => g.m_Components.OfType<T>()).ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> s_All = new List<GameObject>();
        internal readonly List<Component> m_Components = new List<Component>();
        bool m_Active = true;

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => m_Active;
        public bool activeInHierarchy => m_Active && !m_Destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            s_All.Add(this);
        }

        void Attach(Component component)
        {
            component.m_GameObject = this;
            m_Components.Add(component);
        }

        // Awakes what becomes active; stops the coroutines of what becomes inactive.
        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            m_Active = value;
            if (wasActive == activeInHierarchy)
            {
                return;
            }
            // Only Awake and the stopping of coroutines happen here. Unity also sends OnEnable on
            // activation and OnDisable on deactivation.
            foreach (GameObject g in Subtree(false))
            {
                foreach (MonoBehaviour behaviour in g.m_Components.OfType<MonoBehaviour>().ToList())
                {
                    if (!value)
                    {
                        behaviour.StopAllCoroutines();
                    }
                    else if (g.activeInHierarchy)
                    {
                        behaviour.Awaken();
                    }
                }
            }
        }

        internal IEnumerable<GameObject> Subtree(bool activeOnly)
        {
            yield return this;
            foreach (Transform child in transform)
            {
                if (!activeOnly || child.gameObject.activeSelf)
                {
                    foreach (GameObject g in child.gameObject.Subtree(activeOnly))
                    {
                        yield return g;
                    }
                }
            }
        }

        // The engine's serializer: lists, arrays, strings and serializable classes start empty.
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            for (Type type = typeof(T); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Type t = field.FieldType;
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && field.GetValue(component) == null && !typeof(Object).IsAssignableFrom(t))
                    {
                        if (t == typeof(string))
                        {
                            field.SetValue(component, "");
                        }
                        else if (t.IsArray)
                        {
                            field.SetValue(component, Array.CreateInstance(t.GetElementType(), 0));
                        }
                        else if (t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null)
                        {
                            field.SetValue(component, Activator.CreateInstance(t));
                        }
                    }
                }
            }
            if (component is MonoBehaviour behaviour && activeInHierarchy)
            {
                behaviour.Awaken();
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return m_Components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return m_Components.OfType<T>().ToArray();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return Subtree(true).SelectMany(g => g.m_Components.OfType<T>()).ToArray();
        }

        internal override void Destroy()
        {
            foreach (GameObject g in Subtree(false).ToList())
            {
                g.m_Destroyed = true;
                g.m_Components.ForEach(c => c.Destroy());
                s_All.Remove(g);
            }
            transform.parent = null;
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.transform;
        public override string name { get => m_GameObject.name; set => m_GameObject.name = value; }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return m_GameObject.GetComponentsInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy && !m_Destroyed;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;
        internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();

        internal void Awaken()
        {
            if (!m_Awoken && !Host.s_Loading)
            {
                m_Awoken = true;
                Host.Send(this, "Awake");
            }
        }

        // The routine runs at once up to its first yield.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + gameObject.name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(routine);
            m_Coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopAllCoroutines()
        {
            m_Coroutines.ForEach(c => c.m_Done = true);
            m_Coroutines.Clear();
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        readonly IEnumerator m_Routine;
        internal bool m_Done;
        object m_Waiting;
        float m_ResumeAt;
        int m_LastFrame = -1;

        internal Coroutine(IEnumerator routine)
        {
            m_Routine = routine;
        }

        // Resumes once a frame: after a null, at the end of a WaitForSeconds, or when a nested
        // coroutine has ended.
        internal void Step()
        {
            if (m_Done || m_LastFrame == Host.s_Frame || Time.time + 1e-4f < m_ResumeAt || (m_Waiting is Coroutine nested && !nested.m_Done))
            {
                return;
            }
            m_LastFrame = Host.s_Frame;
            if (!m_Routine.MoveNext())
            {
                m_Done = true;
                return;
            }
            m_Waiting = m_Routine.Current;
            // A yielded IEnumerator, or any value other than a WaitForSeconds or a Coroutine,
            // waits only one frame here. Unity runs a yielded IEnumerator as a nested coroutine
            // and waits for it to end.
            m_ResumeAt = m_Waiting is WaitForSeconds wait ? Time.time + wait.m_Seconds : 0;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header text is dropped here. Unity's HeaderAttribute keeps it in a header field,
        /// just as RangeAttribute keeps min and max.
        /// </summary>
        public HeaderAttribute(string header)
        {
        }
    }

    public class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute(int minLines, int maxLines)
        {
        }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public class ExecuteInEditMode : Attribute
    {
    }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }
}
