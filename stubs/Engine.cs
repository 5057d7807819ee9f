// Plain stand-in for the Unity engine (not Unity, which is not rebuilt here): objects, the
// hierarchy, the script lifecycle, coroutines, Instantiate, time and input, with only the members
// that the scripts in src/ call. Host, at the bottom, is not Unity API: it is the driver that the
// example and the tests use to run frames and press the button.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool m_destroyed;
        string m_name;

        public virtual string name { get => m_name; set => m_name = value; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Returns just the name, where Unity's Object.ToString also appends the type in
        /// parentheses.
        /// </summary>
        public override string ToString() => name;

        public static T FindObjectOfType<T>(bool includeInactive = false) where T : Object =>
            Host.s_objects.Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.m_components).OfType<T>().FirstOrDefault();

        /// <summary>Clones a GameObject with its children and components; references inside the
        /// original's hierarchy point at the matching clones.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = (original as GameObject) ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(source, null, map);
            foreach (var pair in map)
                if (pair.Key is Component c)
                    CopyFields(c, (Component)pair.Value, map);
            clone.name = source.name + "(Clone)";
            clone.transform.localPosition = source.transform.position;
            if (clone.activeInHierarchy)
                clone.Activate();
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name) { tag = source.tag, m_activeSelf = false };
            clone.transform.m_parent = parent;
            parent?.m_children.Add(clone.transform);
            map[source] = clone;
            map[source.transform] = clone.transform;
            foreach (Component c in source.m_components.Skip(1))
                map[c] = clone.AddComponent(c.GetType());
            clone.m_activeSelf = source.m_activeSelf;
            foreach (Transform child in source.transform.m_children)
                CloneTree(child.gameObject, clone.transform, map);
            return clone;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            // Every instance field not marked NonSerialized is copied here, private ones included,
            // where Unity's Instantiate carries over only serialized fields (public ones or those
            // marked SerializeField).
            for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false))
                        f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
                return map.TryGetValue(o, out Object clone) ? clone : o;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }
    }

    public class GameObject : Object
    {
        [NonSerialized] internal List<Component> m_components = new List<Component>();
        [NonSerialized] internal bool m_activeSelf = true;
        public string tag = "Untagged";

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            AddComponent(typeof(Transform));
            Host.s_objects.Add(this);
        }

        public Transform transform => (Transform)m_components[0];
        public GameObject gameObject => this;
        public bool activeSelf => m_activeSelf;
        public bool activeInHierarchy => m_activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool CompareTag(string tag) => this.tag == tag;

        public T GetComponent<T>() => m_components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => m_components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() =>
            !activeInHierarchy ? default : GetComponent<T>() is T mine && mine != null ? mine
            : transform.m_children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = this;
            m_components.Add(c);
            if (c is MonoBehaviour b && activeInHierarchy)
                b.Enable();
            return c;
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value)
                return;
            bool was = activeInHierarchy;
            m_activeSelf = value;
            if (!was && activeInHierarchy)
                Activate();
            else if (was && !value)
                Deactivate();
        }

        internal void Activate()
        {
            foreach (MonoBehaviour b in m_components.OfType<MonoBehaviour>().ToList())
                b.Enable();
            foreach (Transform child in transform.m_children.ToList())
                if (child.gameObject.m_activeSelf)
                    child.gameObject.Activate();
        }

        void Deactivate()
        {
            foreach (MonoBehaviour b in m_components.OfType<MonoBehaviour>())
            {
                Host.s_coroutines.ForEach(c => c.m_stopped |= c.m_owner == b);
                // OnDisable is called on each script here, disabled ones included, where Unity
                // calls it only on scripts that are enabled.
                b.Call("OnDisable");
            }
            foreach (Transform child in transform.m_children)
                if (child.gameObject.m_activeSelf)
                    child.gameObject.Deactivate();
        }

        /// <summary>Calls the named method on every script of this object, as Unity's messages do.</summary>
        public void SendMessage(string methodName, object value)
        {
            // A method that no component has is skipped silently here, where Unity's SendMessage
            // by default logs an error when nothing receives it.
            foreach (Component c in m_components.ToList())
                c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, new[] { value });
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject m_gameObject;
        public GameObject gameObject => m_gameObject;
        public Transform transform => m_gameObject.transform;
        public override string name { get => m_gameObject.name; set => m_gameObject.name = value; }
        public T GetComponent<T>() => m_gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => m_gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => m_gameObject.GetComponentInChildren<T>();
    }

    /// <summary>Position is the parent's position plus localPosition; angles add up the same way.</summary>
    public class Transform : Component
    {
        [NonSerialized] internal Transform m_parent;
        [NonSerialized] internal List<Transform> m_children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        /// <summary>Local angles as last set, not wrapped; LeanTween turns from these.</summary>
        internal Vector3 m_euler;

        static Vector3 Wrap(Vector3 e) => new Vector3(Mathf.Repeat(e.x, 360), Mathf.Repeat(e.y, 360), Mathf.Repeat(e.z, 360));
        Vector3 ParentPosition => m_parent == null ? Vector3.zero : m_parent.position;
        internal Vector3 ParentEuler => m_parent == null ? Vector3.zero : m_parent.ParentEuler + m_parent.m_euler;

        /// <summary>
        /// Neither getter nor setter applies the parents' rotation or scale, which Unity's world
        /// position takes into account.
        /// </summary>
        public Vector3 position { get => ParentPosition + localPosition; set => localPosition = value - ParentPosition; }
        public Vector3 localEulerAngles { get => Wrap(m_euler); set => m_euler = value; }
        public Vector3 eulerAngles { get => Wrap(ParentEuler + m_euler); set => m_euler = value - ParentEuler; }
        public Quaternion rotation { get => Quaternion.Euler(eulerAngles); set => eulerAngles = value.eulerAngles; }

        /// <summary>Setting the parent keeps the world position and angles.</summary>
        public Transform parent
        {
            get => m_parent;
            set
            {
                Vector3 p = position, e = ParentEuler + m_euler;
                // localScale is left unchanged here, where Unity's parent setter also adjusts it
                // to keep the world scale.
                m_parent?.m_children.Remove(this);
                m_parent = value;
                value?.m_children.Add(this);
                position = p;
                m_euler = e - ParentEuler;
            }
        }
    }

    public class RectTransform : Transform { }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: changing it calls neither OnEnable nor OnDisable, where setting Unity's
        /// enabled property calls them.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] bool m_awoken;
        [NonSerialized] internal bool m_started;

        internal void Call(string method) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(this, null);

        internal void Enable()
        {
            if (!m_awoken)
            {
                m_awoken = true;
                Call("Awake");
            }
            if (enabled && gameObject.activeInHierarchy)
                Call("OnEnable");
        }

        public Coroutine StartCoroutine(string methodName) =>
            StartCoroutine((IEnumerator)GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null), methodName);

        public Coroutine StartCoroutine(IEnumerator routine) => StartCoroutine(routine, null);

        Coroutine StartCoroutine(IEnumerator routine, string name)
        {
            var c = new Coroutine { m_owner = this, m_routine = routine, m_name = name };
            Host.s_coroutines.Add(c);
            c.Advance();
            return c;
        }

        public void StopCoroutine(string methodName) =>
            Host.s_coroutines.ForEach(c => c.m_stopped |= c.m_owner == this && c.m_name == methodName);
    }

    public class Coroutine
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_routine;
        internal string m_name;
        internal bool m_stopped;
        internal int m_frame;
        internal double m_resumeAt;

        /// <summary>Runs to the next yield and records what it waits for.</summary>
        internal void Advance()
        {
            m_stopped |= !m_routine.MoveNext();
            m_frame = Host.s_frame;
            m_resumeAt = Host.s_time + ((m_routine.Current as WaitForSeconds)?.m_seconds ?? 0);
        }

        internal bool Ready(bool endOfFrame) =>
            !m_stopped && (m_routine.Current is WaitForEndOfFrame) == endOfFrame && m_owner.gameObject.activeInHierarchy
            && (endOfFrame || (m_frame < Host.s_frame && Host.s_time >= m_resumeAt - 1e-6));
    }

    public class WaitForSeconds
    {
        internal float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public class WaitForEndOfFrame { }

    public static class Time
    {
        public static float deltaTime;
    }

    public enum KeyCode { P }

    public static class Input
    {
        internal static bool s_held, s_down, s_up;
        internal static HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();
        /// <summary>
        /// The button number is ignored, so every button reads as the one the Host sets, where
        /// Unity tells buttons apart.
        /// </summary>
        public static bool GetMouseButton(int button) => s_held;
        public static bool GetMouseButtonDown(int button) => s_down;
        public static bool GetMouseButtonUp(int button) => s_up;
        public static bool GetKeyDown(KeyCode key) => s_keysDown.Contains(key);
    }

    public static class Debug
    {
        /// <summary>
        /// Prints to standard output with a prefix, where Unity writes to its own console and log.
        /// </summary>
        public static void Log(object message) => Console.WriteLine("[Debug.Log] " + message);
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; public int order; }

    /// <summary>
    /// Not Unity API: the driver that plays the host's part. Step runs one frame: Start for new
    /// scripts, 2D physics, Update, tweens, then coroutines (end-of-frame ones last).
    /// </summary>
    public static class Host
    {
        internal static List<GameObject> s_objects = new List<GameObject>();
        internal static List<Coroutine> s_coroutines = new List<Coroutine>();
        internal static int s_frame;
        internal static double s_time;
        static bool s_nextHeld;
        static HashSet<KeyCode> s_nextKeys = new HashSet<KeyCode>();

        /// <summary>Seconds of frame time run so far.</summary>
        public static float time => (float)s_time;

        /// <summary>Whether the mouse button is held from the next frame on.</summary>
        public static void SetMouseButton(bool held) { s_nextHeld = held; }

        /// <summary>The key reads as pressed down in the next frame.</summary>
        public static void PressKey(KeyCode key) { s_nextKeys.Add(key); }

        /// <summary>Drops every object, tween and coroutine, like loading an empty scene;
        /// PlayerPrefs are cleared too unless kept.</summary>
        public static void NewScene(bool keepPlayerPrefs = false)
        {
            s_objects.ForEach(g => { g.m_destroyed = true; g.m_components.ForEach(c => c.m_destroyed = true); });
            s_objects.Clear();
            s_coroutines.Clear();
            LeanTween.s_tweens.Clear();
            if (!keepPlayerPrefs)
                PlayerPrefs.s_values.Clear();
            s_frame = 0;
            s_time = 0;
            s_nextHeld = Input.s_held = false;
            s_nextKeys.Clear();
        }

        public static void Step(float deltaTime, int frames = 1)
        {
            for (int i = 0; i < frames; i++)
                Frame(deltaTime);
        }

        static void Frame(float deltaTime)
        {
            s_frame++;
            s_time += deltaTime;
            Time.deltaTime = deltaTime;
            Input.s_down = s_nextHeld && !Input.s_held;
            Input.s_up = !s_nextHeld && Input.s_held;
            Input.s_held = s_nextHeld;
            Input.s_keysDown = s_nextKeys;
            s_nextKeys = new HashSet<KeyCode>();

            List<MonoBehaviour> live() => s_objects.Where(g => g.activeInHierarchy).SelectMany(g => g.m_components)
                .OfType<MonoBehaviour>().Where(b => b.enabled && !b.m_destroyed && b.gameObject.activeInHierarchy).ToList();
            foreach (MonoBehaviour b in live())
                if (!b.m_started)
                {
                    b.m_started = true;
                    b.Call("Start");
                }
            foreach (Rigidbody2D body in s_objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody2D>()).ToList())
                body.Simulate(deltaTime);
            foreach (MonoBehaviour b in live())
                if (b.enabled && b.gameObject.activeInHierarchy)
                    b.Call("Update");
            LeanTween.Update(deltaTime);
            RunCoroutines(false);
            RunCoroutines(true);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in s_coroutines.Where(c => c.Ready(endOfFrame)).ToList())
                if (!c.m_stopped)
                    c.Advance();
            s_coroutines.RemoveAll(c => c.m_stopped);
        }
    }
}
