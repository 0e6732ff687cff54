// Stand-in for the Unity engine: objects, game objects, components and transforms, with the
// copying Instantiate and the deferred Destroy of the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private static int lastId;

        [NonSerialized] internal readonly int id = ++lastId;
        [NonSerialized] internal bool destroyed;
        [NonSerialized] private string m_name = "";

        public string name { get { return m_name; } set { m_name = value; } }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Copy(original, parent, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return Copy(original, parent, true, position, rotation);
        }

        /// <summary>
        /// Copies the original's hierarchy with its serialized fields, pointing references inside
        /// it at the copies; the copy wakes at once unless its parent is inactive.
        /// </summary>
        private static T Copy<T>(T original, Transform parent, bool placed, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneObjects(source, map);
            foreach (var pair in map)
            {
                if (pair.Key is Component)
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            clone.name = source.name + "(Clone)";
            clone.transform.SetParent(parent, false);
            if (placed)
            {
                clone.transform.position = position;
                clone.transform.rotation = rotation;
            }
            Engine.MarkLive(clone);
            if (clone.activeInHierarchy)
            {
                Engine.Wake(clone);
            }
            return (T)map[original];
        }

        private static GameObject CloneObjects(GameObject source, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name, source.transform is RectTransform ? typeof(RectTransform) : typeof(Transform));
            clone.tag = source.tag;
            clone.activeSelf = source.activeSelf;
            map[source] = clone;
            map[source.transform] = clone.transform;
            foreach (Component c in source.components.Skip(1))
            {
                map[c] = clone.AddComponent(c.GetType());
            }
            foreach (Transform child in source.transform)
            {
                CloneObjects(child.gameObject, map).transform.SetParent(clone.transform, false);
            }
            return clone;
        }

        /// <summary>
        /// Copies the fields the editor would save: public and [SerializeField] ones of scripts,
        /// all of the engine's own, never delegates or [NonSerialized] ones.
        /// </summary>
        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool saved = f.IsPublic || t.Assembly == typeof(Object).Assembly || f.IsDefined(typeof(SerializeField));
                    if (saved && !f.IsDefined(typeof(NonSerializedAttribute)) && !typeof(Delegate).IsAssignableFrom(f.FieldType) && Serializable(f.FieldType))
                    {
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
                    }
                }
            }
        }

        private static bool Serializable(Type t)
        {
            return t.IsValueType || t == typeof(string) || t.IsArray || typeof(Object).IsAssignableFrom(t) || typeof(IList).IsAssignableFrom(t) || t.IsDefined(typeof(SerializableAttribute), false);
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object copy) ? copy : o;
            }
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            object result = Activator.CreateInstance(value.GetType(), true);
            if (value is IList list)
            {
                foreach (object item in list)
                {
                    ((IList)result).Add(CopyValue(item, map));
                }
                return result;
            }
            CopyFields(value, result, map);
            return result;
        }

        /// <summary>
        /// Destroyed at the end of the frame, or at the first frame end after the delay.
        /// </summary>
        public static void Destroy(Object obj, float t = 0)
        {
            Engine.Destroy(obj, t);
        }

        private static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
    }

    public class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool live;

        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; private set; }

        /// <summary>
        /// A RectTransform among the types takes the place of the Transform.
        /// </summary>
        public GameObject(string name = "GameObject", params Type[] types)
        {
            this.name = name;
            transform = (Transform)AddComponent(types.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            foreach (Type t in types.Where(t => !typeof(Transform).IsAssignableFrom(t)))
            {
                AddComponent(t);
            }
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// This stub only creates and attaches the component, with no Awake or OnEnable, unlike
        /// Unity, which runs Awake at once on a script added to an active object.
        /// </summary>
        internal Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value)
            {
                return;
            }
            activeSelf = value;
            if (live && (transform.parent == null || transform.parent.gameObject.activeInHierarchy))
            {
                if (value)
                {
                    Engine.Wake(this);
                }
                else
                {
                    Engine.Sleep(this);
                }
            }
        }
    }

    public class Component : Object
    {
        [NonSerialized] private GameObject m_gameObject;

        public GameObject gameObject { get { return m_gameObject; } internal set { m_gameObject = value; } }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool notified;
        [NonSerialized] internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // An unknown method name leaves m null here, so Invoke throws, unlike Unity, which
            // logs an error and starts nothing.
            return StartCoroutine((IEnumerator)m.Invoke(this, null));
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double resumeAt;
        internal int frame;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// Local position, rotation and scale relative to the parent; world values follow the chain.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] private Transform m_parent;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent { get { return m_parent; } set { SetParent(value); } }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            if (m_parent != null)
            {
                m_parent.children.Remove(this);
            }
            m_parent = p;
            if (p != null)
            {
                p.children.Add(this);
            }
            // Only world position and rotation are kept in this stub; localScale is left as it
            // was, unlike Unity, which also adjusts the local scale to keep the world scale.
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
        }

        public Vector3 position
        {
            get { return m_parent == null ? localPosition : m_parent.TransformPoint(localPosition); }
            set { localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_parent == null ? localRotation : m_parent.rotation * localRotation; }
            set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = localPosition + localRotation * Vector3.Scale(localScale, point);
            return m_parent == null ? p : m_parent.TransformPoint(p);
        }

        private Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = Quaternion.Inverse(localRotation) * ((m_parent == null ? point : m_parent.InverseTransformPoint(point)) - localPosition);
            return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Rect rect;
    }
}
