// Stand-in for the Unity engine: objects, components and the scene hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int _nextId = 1;
        [NonSerialized] internal int _id = _nextId++;
        [NonSerialized] internal bool _destroyed;
        [NonSerialized] string _name;

        public virtual string name { get { return _name; } set { _name = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a._destroyed;
            bool bNull = b is null || b._destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && _destroyed); }
        public override int GetHashCode() { return _id; }
        /// <summary>
        /// Returns only the name, unlike Unity, whose ToString also appends the type in
        /// parentheses.
        /// </summary>
        public override string ToString() { return name; }

        public static void Destroy(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go) Runtime.destroyObject(go);
            else if (obj is Component c) Runtime.destroyComponent(c);
            else obj._destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            // Marks the root of any object in a hierarchy, whereas Unity applies DontDestroyOnLoad
            // only to root GameObjects and warns otherwise.
            if (go != null) go.transform.root.gameObject._kept = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is GameObject go) return (T)(Object)Runtime.clone(go);
            var c = original as Component;
            var copy = Runtime.clone(c.gameObject);
            return (T)(Object)copy.GetComponent(c.GetType());
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null)
        {
            var copy = Runtime.clone(original);
            if (parent != null) copy.transform.SetParent(parent, false);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> _components = new List<Component>();
        [NonSerialized] internal bool _activeSelf = true;
        [NonSerialized] internal bool _kept;
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool isRect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            var t = isRect ? new RectTransform() : new Transform();
            t._gameObject = this;
            _components.Add(t);
            Runtime.register(this);
            foreach (var type in components) {
                if (type != typeof(RectTransform) && type != typeof(Transform)) AddComponent(type);
            }
        }

        public Transform transform { get { return (Transform)_components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return _activeSelf; } }
        public bool activeInHierarchy {
            get {
                for (var t = transform; t != null; t = t._parent) {
                    if (!t._gameObject._activeSelf) return false;
                }
                return true;
            }
        }

        public void SetActive(bool value) { Runtime.setActive(this, value); }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        /// <summary>
        /// Ignores RequireComponent on the added type, unlike Unity, which also adds the required
        /// components.
        /// </summary>
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c._gameObject = this;
            _components.Add(c);
            Runtime.componentAdded(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (var c in _components) {
                if (type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in _components) {
                if (c is T t) list.Add(t);
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy) return default(T);
            var own = GetComponent<T>();
            if (own != null) return own;
            foreach (var child in transform._children) {
                var found = child._gameObject.GetComponentInChildren<T>(includeInactive);
                if (found != null) return found;
            }
            return default(T);
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (var c in _components) {
                if (c is T t) result.Add(t);
            }
            foreach (var child in transform._children) child._gameObject.GetComponentsInChildren(includeInactive, result);
        }

        /// <summary>
        /// Also returns components on inactive objects, whereas Unity's GetComponentInParent
        /// without includeInactive skips inactive GameObjects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t._parent) {
                var found = t._gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        /// <summary>
        /// Compares the whole name only, unlike Unity, where a name containing '/' is followed as a
        /// hierarchy path.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (var go in Runtime.objects) {
                if (!go._destroyed && go.name == name && go.activeInHierarchy) return go;
            }
            return null;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject _gameObject;
        [NonSerialized] internal bool _awoken;

        public GameObject gameObject { get { return _gameObject; } }
        public Transform transform { get { return _gameObject.transform; } }
        public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }

        public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return _gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return _gameObject.GetComponentInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return _gameObject.GetComponentInParent<T>(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            _gameObject.GetComponentsInChildren(includeInactive, list);
            return list.ToArray();
        }

        public void GetComponentsInChildren<T>(List<T> result) { _gameObject.GetComponentsInChildren(false, result); }
    }

    public class Behaviour : Component
    {
        [NonSerialized] bool _enabled = true;
        [NonSerialized] internal bool _enableCalled;

        public bool enabled {
            get { return _enabled; }
            set {
                if (_enabled == value) return;
                _enabled = value;
                Runtime.enabledChanged(this);
            }
        }

        public bool isActiveAndEnabled { get { return _enabled && _gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Runtime.startCoroutine(this, routine); }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.stopped = true; }
        public void StopAllCoroutines() { Runtime.stopCoroutines(this); }
        public static void print(object message) { Debug.Log(message); }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Only constructs the object, whereas Unity's CreateInstance also runs Awake and OnEnable.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T(); }
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform _parent;
        [NonSerialized] internal List<Transform> _children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        /// <summary>
        /// A plain field that is not combined with the parent's rotation, unlike Unity's world
        /// rotation.
        /// </summary>
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position {
            // World position is the sum of parent positions, so parent rotation and scale are
            // ignored, unlike Unity, and SetParent keeps only position, not rotation or scale.
            get { return _parent == null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent == null ? value : value - _parent.position; }
        }

        public Transform parent { get { return _parent; } set { SetParent(value); } }

        public Transform root {
            get {
                var t = this;
                while (t._parent != null) t = t._parent;
                return t;
            }
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            bool wasActive = _gameObject.activeInHierarchy;
            var world = position;
            if (_parent != null) _parent._children.Remove(this);
            _parent = newParent;
            if (newParent != null) newParent._children.Add(this);
            if (worldPositionStays) position = world;
            Runtime.hierarchyChanged(_gameObject, wasActive);
        }

        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/')) {
                t = t._children.Find(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}
