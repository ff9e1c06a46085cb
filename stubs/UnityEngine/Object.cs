// Stand-in for Unity's object model: Object (with Unity's null comparison for destroyed objects),
// GameObject, Component, Behaviour, MonoBehaviour and Transform. The loop that sends the messages
// is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public class Object
    {
        internal bool dead;
        string objectName = "";
        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool Alive(Object o) { return (object)o != null && !o.dead; }
        public static bool operator ==(Object a, Object b)
        {
            bool la = Alive(a), lb = Alive(b);
            return la && lb ? ReferenceEquals(a, b) : la == lb;
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return Alive(o); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name; }

        public static void Destroy(Object obj, float t = 0) { Host.Destroy(obj, t); }
        public static void DontDestroyOnLoad(Object target) { Host.KeepOnLoad(target); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Host.Clone(original, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Host.Clone(original, position, rotation);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        public Transform transform { get; private set; }
        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && !dead && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            Host.Register(this);
            foreach (Type t in components)
                if (!typeof(Transform).IsAssignableFrom(t))
                    AddComponent(t);
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is Collider2D col) Physics2D.registry.Add(col);
            if (c is MonoBehaviour mb && activeInHierarchy)
                Host.Wake(mb);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t && !c.dead) return t;
            return default(T);
        }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
                if (c is T t && !c.dead) list.Add(t);
            return list.ToArray();
        }
        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            Collect(this, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, List<T> list)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components)
                if (c is T t && !c.dead) list.Add(t);
            foreach (Transform child in go.transform.children)
                Collect(child.gameObject, list);
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public void SetActive(bool value)
        {
            if (value == active) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy)
                Host.ActiveChanged(this, !was);
        }

        /// <summary>
        /// The name is matched whole. Unity also accepts a slash-separated hierarchy path here, but
        /// this stub treats such a path as a plain name.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Host.Objects)
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
        /// <summary>
        /// An undefined tag gives null in this stub, whereas Unity throws a UnityException for a
        /// tag not defined in the tag manager.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Host.Objects)
                if (go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }
    }

    public class Component : Object
    {
        [NonSerialized] GameObject owner;
        public GameObject gameObject { get { return owner; } internal set { owner = value; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        /// <summary>
        /// This is read-only in this stub. Unity's Component.tag can also be set.
        /// </summary>
        public string tag { get { return owner.tag; } }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
        public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (value == isEnabled) return;
                isEnabled = value;
                if (this is MonoBehaviour mb) Host.EnabledChanged(mb);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;
        [NonSerialized] internal List<IEnumerator> routines = new List<IEnumerator>();

        /// <summary>
        /// This returns nothing, whereas Unity's StartCoroutine returns a Coroutine handle that can
        /// be yielded on or stopped.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (Host.Step(this, routine)) routines.Add(routine);
        }
    }

    public class Transform : Component
    {
        [NonSerialized] Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        /// <summary>
        /// Rotation is one angle about z, so eulerAngles always reports x and y as zero. Unity's
        /// Transform keeps a full 3D rotation.
        /// </summary>
        float localAngle;
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                // World position and angle survive reparenting, but localScale is kept, so world
                // scale changes. Unity's parent setter also adjusts localScale to keep world
                // scale.
                Vector3 p = position;
                float a = WorldAngle;
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
                position = p;
                WorldAngle = a;
            }
        }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public Transform FindChild(string name)
        {
            foreach (Transform c in children)
                if (c.name == name) return c;
            return null;
        }

        float WorldAngle
        {
            get { return parentTransform == null ? localAngle : localAngle + parentTransform.WorldAngle; }
            set { localAngle = parentTransform == null ? value : value - parentTransform.WorldAngle; }
        }
        public Vector3 eulerAngles
        {
            get { return new Vector3(0, 0, Mathf.Repeat(WorldAngle, 360)); }
            set { WorldAngle = value.z; }
        }
        public Quaternion rotation
        {
            get { return Quaternion.Euler(0, 0, WorldAngle); }
            set { WorldAngle = value.eulerAngles.z; }
        }
        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }
        public Vector3 up { get { return Turn(new Vector3(0, 1, 0), WorldAngle); } }
        internal Vector3 lossyScale
        {
            get
            {
                Vector3 s = localScale, p = parentTransform == null ? Vector3.one : parentTransform.lossyScale;
                return new Vector3(s.x * p.x, s.y * p.y, s.z * p.z);
            }
        }

        /// <summary>
        /// Only axis.z is used, and it scales the angle, so turns about x or y are dropped. Unity
        /// rotates about the whole axis.
        /// </summary>
        public void Rotate(Vector3 axis, float angle) { localAngle += axis.z * angle; }

        static Vector3 Turn(Vector3 v, float degrees)
        {
            double r = degrees * Mathf.Deg2Rad, c = Math.Cos(r), s = Math.Sin(r);
            return new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
        }
        internal Vector3 TransformPoint(Vector3 p)
        {
            Vector3 s = localScale;
            Vector3 q = Turn(new Vector3(p.x * s.x, p.y * s.y, p.z * s.z), localAngle) + localPosition;
            return parentTransform == null ? q : parentTransform.TransformPoint(q);
        }
        internal Vector3 InverseTransformPoint(Vector3 w)
        {
            Vector3 p = (parentTransform == null ? w : parentTransform.InverseTransformPoint(w)) - localPosition;
            p = Turn(p, -localAngle);
            Vector3 s = localScale;
            return new Vector3(s.x == 0 ? 0 : p.x / s.x, s.y == 0 ? 0 : p.y / s.y, s.z == 0 ? 0 : p.z / s.z);
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// These are stored values that never move localPosition. In Unity, setting
        /// anchoredPosition moves the RectTransform.
        /// </summary>
        public Vector2 anchoredPosition { get; set; }
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
    }
}
