// A plain stand-in for Unity's engine: objects, components and the attributes that src/ uses.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum FindObjectsSortMode { None }

    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        static bool Alive(Object o) => o is not null && !o.destroyed;

        // As in Unity, a destroyed object compares equal to null and converts to false.
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b) => Alive(a) ? ReferenceEquals(a, b) : !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object obj)
        {
            if (obj) Host.destroyQueue.Add(obj);
        }

        /// <summary>
        /// Only the object itself is kept: a child of a kept object is still destroyed on load,
        /// unlike Unity, which keeps a root object's whole hierarchy.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((target as GameObject) ?? ((Component)target).gameObject).keep = true;
        }

        /// <summary>
        /// The rotation is ignored, the original must be a GameObject, and only its own components
        /// are copied, shallowly, without child objects, unlike Unity, which clones the whole
        /// hierarchy and applies the rotation.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var source = original as GameObject;
            var copy = new GameObject(source.name + "(Clone)") { layer = source.layer };
            copy.transform.position = position;
            foreach (var c in source.components)
            {
                var clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                clone.awake = clone.started = false;
                copy.components.Add(clone);
            }
            foreach (var c in copy.components.ToArray()) Host.Awaken(c);
            return copy as T;
        }

        public static T[] FindObjectsByType<T>(FindObjectsSortMode sortMode) where T : Component
        {
            return Host.Components<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform(this);
            Host.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!components.Any(required.type.IsInstanceOfType)) AddComponent(required.type);
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            Host.Awaken(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Only this object's components get OnEnable or OnDisable, not its children's, unlike
        /// Unity, which sends them down the hierarchy.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            if (Host.loading) return;
            foreach (var c in components.ToArray())
            {
                if (value) Host.Awaken(c);
                else if (c.awake) Host.Send(c, "OnDisable");
            }
        }
    }

    public class Transform
    {
        public Vector3 position;

        internal Transform(GameObject owner) => gameObject = owner;

        public GameObject gameObject { get; }
        public Transform parent { get; private set; }

        public void SetParent(Transform newParent) => parent = newParent;

        internal bool IsChildOf(Transform ancestor) => this == ancestor || parent != null && parent.IsChildOf(ancestor);
    }

    public class Component : Object
    {
        internal bool awake, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() where T : Component
        {
            return GetComponent<T>() ?? Host.Components<T>().FirstOrDefault(c => c.transform.IsChildOf(transform));
        }
    }

    public class MonoBehaviour : Component { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type requiredComponent) => type = requiredComponent;
    }
}
