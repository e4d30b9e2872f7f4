// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, RectTransform). Not the engine: only what the game's scripts call,
// run by EngineHost on a console host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(Alive(a), Alive(b));
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o) is not null;
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        static Object Alive(Object o) => o is null || o.destroyed ? null : o;

        internal Object Copy() => (Object)MemberwiseClone();

        public static void Destroy(Object obj) => EngineHost.Destroy(obj);

        public static void DontDestroyOnLoad(Object target) =>
            ((target as Component)?.gameObject ?? (GameObject)target).dontDestroyOnLoad = true;

        public static GameObject Instantiate(GameObject original, Transform parent) =>
            EngineHost.Clone(original, parent, null, null);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) =>
            EngineHost.Clone(original, null, position, rotation);

        public static Object FindObjectOfType(Type type) =>
            EngineHost.Objects.Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool dontDestroyOnLoad;

        public string tag = "Untagged";

        /// <summary>A RectTransform among the types replaces the Transform, as for UI objects.</summary>
        public GameObject(string name = "GameObject", params Type[] componentTypes)
        {
            this.name = name;
            transform = componentTypes.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            EngineHost.Objects.Add(this);
            foreach (var type in componentTypes.Where(t => t != typeof(RectTransform)))
                AddComponent(type);
        }

        public Transform transform { get; private set; }
        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy =>
            !destroyed && activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelfValue == value)
                return;
            var wasActive = Tree().Where(g => g.activeInHierarchy).ToList();
            activeSelfValue = value;
            EngineHost.ActivationChanged(this, wasActive);
        }

        /// <summary>This object and all below it, parents first.</summary>
        internal IEnumerable<GameObject> Tree() =>
            new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Tree()));

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var requiredType in required.types.Where(t => GetComponent(t) == null))
                    AddComponent(requiredType);
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            if (component is Behaviour behaviour)
                EngineHost.Added(behaviour);
            return component;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            Tree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            EngineHost.Objects.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();

        /// <summary>Calls the named method, public or not, on every script of this object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
                EngineHost.Call(behaviour, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool awoken, started;
        bool enabledValue = true;

        public bool enabled
        {
            get => enabledValue;
            set
            {
                if (enabledValue == value)
                    return;
                enabledValue = value;
                if (awoken && gameObject.activeInHierarchy)
                    EngineHost.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartCoroutine(this, routine);

        public void StopCoroutine(Coroutine routine) => routine.stopped = true;
    }

    public class Transform : Component
    {
        internal Transform parentValue;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion rotation { get; set; } = Quaternion.identity;

        /// <summary>The parent's position plus the local one; rotation and scale are not applied.</summary>
        public Vector3 position
        {
            get => parentValue == null ? localPosition : parentValue.position + localPosition;
            set => localPosition = parentValue == null ? value : value - parentValue.position;
        }

        /// <summary>Setting the parent keeps the world position, as in the engine.</summary>
        public Transform parent
        {
            get => parentValue;
            set
            {
                var world = position;
                parentValue?.children.Remove(this);
                parentValue = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

        /// <summary>Taken as the local position's x and y.</summary>
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }
}
