// Stand-in for the Unity engine's objects (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour): Unity is not here, so these keep objects, components and messages as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool isDestroyed;
        public virtual string name { get; set; }

        // A isDestroyed object reads as null and false, as in Unity.
        public static implicit operator bool(Object obj) => !ReferenceEquals(obj, null) && !obj.isDestroyed;
        public static bool operator ==(Object a, Object b) => (a || b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Gives only the name, where Unity adds the type in parentheses.
        /// </summary>
        public override string ToString() => name;

        public static void Destroy(Object obj, float t = 0f) => PlayerLoop.destroys.Add((obj, Time.time + t));

        public static void DontDestroyOnLoad(Object target) => ((target as GameObject) ?? ((Component)target).gameObject).transform.root.gameObject.keep = true;

        // Copies the object with its children and components; references into the original point at the copy.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Clone(original, map);
            foreach (var pair in map)
            {
                if (pair.Key is Component c && !(c is Transform))
                {
                    CopyFields(c, (Component)pair.Value, map);
                }
            }
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            PlayerLoop.Wake(copy);
            return copy;
        }

        static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            var g = new GameObject(source.name, false) { tag = source.tag, layer = source.layer };
            map[source] = g;
            map[source.transform] = g.transform;
            foreach (Component c in source.components.Skip(1))
            {
                map[c] = g.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            }
            foreach (Transform child in source.transform)
            {
                Clone(child.gameObject, map).transform.Link(g.transform);
            }
            g.transform.localPosition = source.transform.localPosition;
            g.transform.localRotation = source.transform.localRotation;
            g.transform.localScale = source.transform.localScale;
            g.active = source.active;
            return g;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                // Only public fields are copied, and plain class instances are shared by
                // reference; Unity also copies [SerializeField] private fields and clones
                // serializable class values.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
            if (from is Behaviour b)
            {
                ((Behaviour)to).enabled = b.enabled;
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object copy) ? copy : o;
            }
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            return value;
        }
    }

    public enum SendMessageOptions { DontRequireReceiver }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        internal readonly Type type;
        public RequireComponent(Type requiredComponent) { type = requiredComponent; }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, keep;
        /// <summary>
        /// Any string is accepted as a tag here, where Unity throws for a tag not defined in the
        /// project.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool active)
        {
            this.name = name;
            this.active = active;
            Attach(new Transform());
            all.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !isDestroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy)
            {
                PlayerLoop.Wake(this);
            }
            else if (was && !value)
            {
                PlayerLoop.Sleep(this);
                // Deactivating an object stops the coroutines of everything under it.
                PlayerLoop.routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);
            }
        }

        public bool CompareTag(string tag) => this.tag == tag;

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes<RequireComponent>())
            {
                if (!components.Any(required.type.IsInstanceOfType))
                {
                    AddComponent(required.type);
                }
            }
            var c = Attach((Component)Activator.CreateInstance(type, true));
            if (c is MonoBehaviour b && activeInHierarchy)
            {
                PlayerLoop.Wake(b);
            }
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
            {
                return default(T);
            }
            T found = GetComponent<T>();
            foreach (Transform child in transform)
            {
                if (found == null)
                {
                    found = child.gameObject.GetComponentInChildren<T>();
                }
            }
            return found;
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
            {
                PlayerLoop.Call(b, methodName, value);
            }
        }

        /// <summary>
        /// Matches the exact name only; Unity also accepts a path with '/' through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => all.FirstOrDefault(g => g.activeInHierarchy && g.name == name);

        /// <summary>
        /// A tag that is not defined gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => all.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        // The engine's own components (agent, rigidbody) move their objects here once a frame.
        internal virtual void EngineStep(float deltaTime) { }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                bool was = isEnabled;
                isEnabled = value;
                // Turning enabled off calls no OnDisable here, while Unity calls it for a
                // behaviour on an active object.
                if (value && !was && this is MonoBehaviour b && b.awoken && gameObject.activeInHierarchy)
                {
                    PlayerLoop.Call(b, "OnEnable");
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>
        /// Returns nothing where Unity returns a Coroutine, and starts even on an inactive object,
        /// which Unity refuses with an error.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            var r = new PlayerLoop.Routine { owner = this, body = routine };
            PlayerLoop.routines.Add(r);
            r.Step();
        }

        public static void print(object message) => Console.WriteLine(message);
    }
}
