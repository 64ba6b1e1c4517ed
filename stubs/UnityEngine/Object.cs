// Stand-in for UnityEngine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform and RectTransform, as far as the game's scripts use them.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        // A destroyed object equals null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();

        // Carried out at the end of the frame.
        public static void Destroy(Object obj) => PlayerLoop.destroyQueue.Add(obj);

        public static void DontDestroyOnLoad(Object target) =>
            ((target as Component)?.gameObject ?? (GameObject)target).transform.root.gameObject.persistent = true;

        public static Object FindObjectOfType(Type type) =>
            PlayerLoop.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            GameObject source = (original as Component)?.gameObject ?? (GameObject)(Object)original;
            GameObject copy = source.Copy(parent);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            PlayerLoop.AwakeAll(copy);
            return original is Component c ? (T)(Object)copy.components[source.components.IndexOf(c)] : (T)(Object)copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool persistent;
        bool active = true;

        public string tag { get; set; } = "Untagged";
        public Transform transform { get; private set; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name, params Type[] componentTypes)
        {
            this.name = name;
            transform = (Transform)Attach(componentTypes.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            foreach (Type type in componentTypes.Where(t => !typeof(Transform).IsAssignableFrom(t)))
                AddComponent(type);
            PlayerLoop.objects.Add(this);
        }

        Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public Component AddComponent(Type type)
        {
            Component component = Attach((Component)Activator.CreateInstance(type));
            if (component is MonoBehaviour behaviour && !PlayerLoop.loading && activeInHierarchy)
                behaviour.Awake();
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public void SetActive(bool value)
        {
            active = value;
            if (activeInHierarchy && !PlayerLoop.loading)
                PlayerLoop.AwakeAll(this);
        }

        /// <summary>
        /// In this stub an undefined tag gives null, unlike Unity, which throws; any string is
        /// simply matched against the objects' tags.
        /// </summary>
        public static GameObject FindWithTag(string tag) =>
            PlayerLoop.Live().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

        // Calls the method of that name, public or not, on each script of this object.
        public void SendMessage(string methodName)
        {
            bool received = false;
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
                received |= behaviour.Call(methodName);
            if (!received)
                Debug.Log("SendMessage " + methodName + " has no receiver!");
        }

        internal IEnumerable<GameObject> Hierarchy() =>
            new[] { this }.Concat(transform.children.SelectMany(t => t.gameObject.Hierarchy()));

        // A deep copy of this object, its children and their components.
        internal GameObject Copy(Transform parent)
        {
            var copy = new GameObject(name, transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes)
            {
                tag = tag,
                active = active
            };
            copy.transform.CopyFrom(transform);
            copy.transform.SetParent(parent);
            foreach (Component component in components.Skip(1))
                copy.Attach(component.Clone());
            foreach (Transform child in transform.children.ToList())
                child.gameObject.Copy(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>
        /// Fields are copied as they stand, so a script's reference to an object inside the cloned
        /// hierarchy still points at the original. Unity's Instantiate redirects such references to
        /// the copies.
        /// </summary>
        internal virtual Component Clone() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal float resumeTime;
        internal int frame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal bool awoken, started;

        /// <summary>
        /// Here the coroutine runs to its first yield even on an inactive object, whereas Unity
        /// logs an error and does not start it.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            PlayerLoop.Step(coroutine);
            return coroutine;
        }

        internal void Awake()
        {
            if (awoken)
                return;
            awoken = true;
            Call("Awake");
        }

        // Calls this script's parameterless method of that name, public or not, and logs what it throws.
        internal bool Call(string methodName)
        {
            var key = (GetType(), methodName);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type type = GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                    method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                methods[key] = method;
            }
            if (method == null)
                return false;
            PlayerLoop.Guard(() => method.Invoke(this, null));
            return true;
        }

        internal override Component Clone()
        {
            var copy = (MonoBehaviour)base.Clone();
            copy.awoken = copy.started = false;
            return copy;
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>
        /// Position is a plain stored value here, so moving a parent does not move its children. In
        /// Unity it is the world position derived from the parent chain.
        /// </summary>
        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;
        public Transform parent { get; private set; }
        public Transform root => parent == null ? this : parent.root;
        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public void Rotate(Vector3 eulers) => rotation = rotation * Quaternion.Euler(eulers);

        internal virtual void CopyFrom(Transform other)
        {
            position = other.position;
            rotation = other.rotation;
            localScale = other.localScale;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
        public Vector2 anchoredPosition { get; set; }

        internal override void CopyFrom(Transform other)
        {
            base.CopyFrom(other);
            sizeDelta = ((RectTransform)other).sizeDelta;
            anchoredPosition = ((RectTransform)other).anchoredPosition;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header text is dropped here, while Unity keeps it in the attribute's header field.
        /// </summary>
        public HeaderAttribute(string header)
        {
        }
    }
}
