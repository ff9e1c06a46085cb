// Stand-in for the Unity player loop: scenes registered by the start and loaded by
// Application.LoadLevel, frames of 1/60 s paced to real time, the messages in Unity's order,
// Destroy and Instantiate. The start (examples/Play) drives it; the scripts never call it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static readonly Dictionary<Type, List<FieldInfo>> copied = new Dictionary<Type, List<FieldInfo>>();
        static int quiet, pendingLoad = -1;
        static double fixedTime;
        static readonly Stopwatch clock = Stopwatch.StartNew();
        internal static bool inFixedStep;
        internal static float realTime;

        public static bool QuitRequested { get; set; }
        public static int LoadedLevel { get; private set; } = -1;
        internal static int SceneCount { get { return scenes.Count; } }
        internal static string SceneName(int i) { return scenes[i].Key; }
        internal static int SceneIndex(string name) { return scenes.FindIndex(s => s.Key == name); }
        public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }

        public static void AddScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

        // Loads a scene at once, as the start does for scene 0; scripts load through Application.
        public static void Load(int index)
        {
            // Objects made while the scene is put out (a rocket's OnDisable blast) go with it.
            for (int pass = 0; pass < 10 && objects.Exists(go => go.transform.parent == null && !kept.Contains(go)); pass++)
                foreach (GameObject go in objects.ToArray())
                    if (go.transform.parent == null && !kept.Contains(go)) Kill(go);
            doomed.RemoveAll(d => d.Key.dead);
            Physics2D.Reset();
            Time.timeSinceLevelLoad = 0;
            LoadedLevel = index;
            quiet++;
            try { scenes[index].Value(); }
            finally { quiet--; }
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && go.activeInHierarchy) ActiveChanged(go, true);
        }
        internal static void RequestLoad(int index) { pendingLoad = index; }

        public static void Frame()
        {
            long start = clock.ElapsedTicks;
            // Each frame advances game time by a fixed 1/60 s times timeScale, whatever real time
            // has passed; Unity takes deltaTime from the real frame time.
            float dt = Time.timeScale / 60f;
            Time.deltaTime = dt;
            Time.time += dt;
            Time.timeSinceLevelLoad += dt;
            realTime += 1 / 60f;
            foreach (MonoBehaviour mb in Behaviours()) if (!mb.started) Begin(mb);
            fixedTime += dt;
            while (fixedTime >= Time.fixedDeltaTime - 1e-6)
            {
                fixedTime -= Time.fixedDeltaTime;
                inFixedStep = true;
                Send("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
                inFixedStep = false;
            }
            Send("Update");
            // Coroutines get one MoveNext per frame, after Update and before LateUpdate, and the
            // value they yield is never read. A yielded WaitForSeconds or a nested coroutine
            // therefore waits a single frame here, where Unity would wait for the time or for the
            // inner coroutine.
            foreach (MonoBehaviour mb in Behaviours(true))
                foreach (IEnumerator r in mb.routines.ToArray())
                    if (mb.gameObject.activeInHierarchy && !Step(mb, r)) mb.routines.Remove(r);
            Send("LateUpdate");
            foreach (var d in doomed.ToArray())
                if (d.Value <= Time.time)
                {
                    doomed.Remove(d);
                    Kill(d.Key);
                }
            Input.EndFrame();
            if (pendingLoad >= 0)
            {
                int i = pendingLoad;
                pendingLoad = -1;
                Load(i);
            }
            long wait = start + Stopwatch.Frequency / 60 - clock.ElapsedTicks;
            if (wait > 0) System.Threading.Thread.Sleep(TimeSpan.FromTicks(wait * TimeSpan.TicksPerSecond / Stopwatch.Frequency));
        }

        internal static void Register(GameObject go) { objects.Add(go); }
        internal static void KeepOnLoad(Object o)
        {
            GameObject go = o as GameObject ?? (o as Component)?.gameObject;
            if (go != null) kept.Add(go);
        }

        // Enabled behaviours on active objects, in creation and component order.
        static List<MonoBehaviour> Behaviours(bool withRoutines = false)
        {
            // Unity promises no order among scripts beyond its script execution order settings, so
            // code run here sees one fixed order where Unity may use another.
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in objects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is MonoBehaviour mb && mb.awoken && (withRoutines ? mb.routines.Count > 0 : mb.enabled))
                            list.Add(mb);
            return list;
        }

        static bool Live(MonoBehaviour mb) { return !mb.dead && mb.enabled && mb.gameObject.activeInHierarchy; }

        static void Begin(MonoBehaviour mb)
        {
            mb.started = true;
            Call(mb, "Start");
        }

        static void Send(string message)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (!Live(mb)) continue;
                if (!mb.started) Begin(mb);
                if (Live(mb)) Call(mb, message);
            }
        }

        // Sends a message with its argument to every live behaviour of an object.
        internal static void SendTo(GameObject go, string message, object arg)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken && Live(mb)) Call(mb, message, arg);
        }

        static MethodInfo Find(Type type, string message)
        {
            string key = type.FullName + "." + message;
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == message && m.GetParameters().Length <= 1) { found = m; break; }
            return methods[key] = found;
        }

        static void Call(MonoBehaviour mb, string message, object arg = null)
        {
            MethodInfo m = Find(mb.GetType(), message);
            if (m == null) return;
            try
            {
                object result = m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null);
                if (result is IEnumerator routine) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static bool Step(MonoBehaviour mb, IEnumerator routine)
        {
            try { return routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); return false; }
        }

        // Awake once, then OnEnable, for a behaviour whose object has become active.
        internal static void Wake(MonoBehaviour mb)
        {
            if (quiet > 0 || mb.dead) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.dead && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (quiet > 0 || !mb.gameObject.activeInHierarchy) return;
            if (!mb.awoken || mb.enabled) Wake(mb);
            else Call(mb, "OnDisable");
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (quiet > 0) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb)
                {
                    if (nowActive) Wake(mb);
                    else
                    {
                        mb.routines.Clear();
                        if (mb.awoken && mb.enabled) Call(mb, "OnDisable");
                    }
                }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.active) ActiveChanged(child.gameObject, nowActive);
        }

        internal static void Destroy(Object obj, float t)
        {
            if ((object)obj != null) doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        static void Kill(Object obj)
        {
            if (obj.dead) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) Kill(child.gameObject);
                bool live = go.activeInHierarchy;
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb) End(mb, live);
                foreach (Component c in go.components) c.dead = true;
                go.dead = true;
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                objects.Remove(go);
                kept.Remove(go);
            }
            else if (obj is Component c && !(obj is Transform))
            {
                if (c is MonoBehaviour mb) End(mb, c.gameObject.activeInHierarchy);
                c.gameObject.components.Remove(c);
                c.dead = true;
            }
            else obj.dead = true;
        }

        static void End(MonoBehaviour mb, bool live)
        {
            if (!mb.awoken) return;
            if (live && mb.enabled) Call(mb, "OnDisable");
            Call(mb, "OnDestroy");
            mb.routines.Clear();
        }

        // Instantiate: clones the hierarchy, copies serialized state and points references into
        // the cloned hierarchy at the clone's parts.
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            quiet++;
            GameObject root;
            try
            {
                root = CloneTree(source, null, map);
                foreach (var pair in map)
                    if (pair.Key is Component from) CopyState(from, (Component)pair.Value, map);
            }
            finally { quiet--; }
            root.name = source.name + "(Clone)";
            root.transform.position = position ?? source.transform.position;
            root.transform.rotation = rotation ?? source.transform.rotation;
            if (root.activeInHierarchy) ActiveChanged(root, true);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            go.tag = source.tag;
            go.layer = source.layer;
            go.active = source.active;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
                if (!(c is Transform) && !c.dead) map[c] = go.AddComponent(c.GetType());
            if (parent != null)
            {
                go.transform.parent = parent;
            }
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        static List<FieldInfo> CopiedFields(Type type)
        {
            if (copied.TryGetValue(type, out var list)) return list;
            list = new List<FieldInfo>();
            bool script = typeof(MonoBehaviour).IsAssignableFrom(type) && type.Assembly != typeof(Host).Assembly;
            for (Type t = type; t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Delegate, readonly and [NonSerialized] fields are skipped. For scripts, only
                    // public or [SerializeField] fields are kept, but of any type. A Dictionary,
                    // or another type Unity does not serialize, is still carried to the clone:
                    // shared by reference, or copied item by item if it is a generic list. Unity
                    // would leave such fields at their initial values.
                    if (f.IsNotSerialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!script || t.Assembly == typeof(Host).Assembly || f.IsPublic || f.IsDefined(typeof(SerializeField))) list.Add(f);
                }
            return copied[type] = list;
        }

        static void CopyState(Component from, Component to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in CopiedFields(from.GetType()))
                f.SetValue(to, Remap(f.GetValue(from), map, f.DeclaringType.Assembly == typeof(Host).Assembly));
        }

        static object Remap(object value, Dictionary<Object, Object> map, bool own)
        {
            if (value is Material m && own) return new Material(m);
            if (value is Object o) return map.TryGetValue(o, out Object to) ? to : o;
            if (value is Array a && a.Rank == 1)
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map, own), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map, own));
                return copy;
            }
            return value;
        }
    }
}
