// Stand-in for the Unity engine: the object model (Object, GameObject, Component, Behaviour, MonoBehaviour) and its attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    /// <summary>
    /// This stub takes one or three types only, while Unity's RequireComponent also has a
    /// constructor for two types.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type[] _types;

        public RequireComponent(Type requiredComponent)
        {
            _types = new[] { requiredComponent };
        }

        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3)
        {
            _types = new[] { requiredComponent, requiredComponent2, requiredComponent3 };
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    public class Object
    {
        private static int _nextId;
        private int _id = ++_nextId;
        private string _name = string.Empty;
        internal bool _destroyed;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        internal bool Alive { get { return !_destroyed; } }

        public static implicit operator bool(Object o)
        {
            return (object)o != null && !o._destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            var aNull = (object)a == null || a._destroyed;
            var bNull = (object)b == null || b._destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && _destroyed;
        }

        public override int GetHashCode()
        {
            return _id;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            return (T)Cloner.Clone(original);
        }

        internal Object ShallowCopy()
        {
            var copy = (Object)MemberwiseClone();
            copy._id = ++_nextId;
            copy._name = _name + "(Clone)";
            return copy;
        }

        /// <summary>Takes effect at the end of the frame in which t seconds have passed.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj)
            {
                Engine.QueueDestroy(obj, t);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                go.transform.root.gameObject._keepOnLoad = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (var go in Engine.Objects)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (go is T t)
                {
                    found.Add(t);
                }
                foreach (var c in go._components)
                {
                    if (c is T tc)
                    {
                        found.Add(tc);
                    }
                }
            }
            return found.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal Transform _transform;
        internal bool _activeSelf = true;
        internal bool _activeCached;
        internal bool _isAsset;
        internal bool _keepOnLoad;
        internal bool _destroying;
        private string _tag = "Untagged";

        public GameObject(string name) : this(name, typeof(Transform), true)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform), true)
        {
            foreach (var type in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
            {
                AddComponent(type);
            }
        }

        internal GameObject(string name, Type transformType, bool active)
        {
            this.name = name;
            _activeSelf = active;
            _transform = (Transform)Activator.CreateInstance(transformType, true);
            _transform._gameObject = this;
            _components.Add(_transform);
            Engine.Register(this);
            _activeCached = activeInHierarchy;
        }

        public Transform transform { get { return _transform; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return _activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!_activeSelf || _destroyed)
                {
                    return false;
                }
                var parent = _transform._parent;
                return parent == null ? !_isAsset : parent._gameObject.activeInHierarchy;
            }
        }

        public string tag
        {
            get { return _tag; }
            // Any string is stored here, whereas Unity throws when a tag is set that is not
            // defined in the project's tag list.
            set { _tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return _tag == tag;
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            _activeSelf = value;
            Engine.RefreshActivation(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(_transform is RectTransform))
                {
                    _transform = _transform.ReplaceWith((Transform)Activator.CreateInstance(componentType, true));
                    _components[0] = _transform;
                    return _transform;
                }
                Debug.LogError("Can't add component " + componentType.Name + " to " + name + ": it already has a Transform.");
                return null;
            }
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (var type in require._types.Where(t => t != null && GetComponent(t) == null))
                {
                    AddComponent(type);
                }
            }
            var component = AddComponentInternal(componentType);
            Engine.Sync(component);
            return component;
        }

        internal Component AddComponentInternal(Type componentType)
        {
            var component = (Component)Activator.CreateInstance(componentType, true);
            component._gameObject = this;
            _components.Add(component);
            if (component is MonoBehaviour mb)
            {
                Engine.Register(mb);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            return _components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c._destroyed);
        }

        public T[] GetComponents<T>()
        {
            return _components.Where(c => c is T && !c._destroyed).Cast<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            CollectInChildren(_transform, includeInactive, found);
            return found.ToArray();
        }

        private static void CollectInChildren<T>(Transform t, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !t._gameObject.activeInHierarchy)
            {
                return;
            }
            found.AddRange(t._gameObject.GetComponents<T>());
            foreach (var child in t._children)
            {
                CollectInChildren(child, includeInactive, found);
            }
        }

        public T GetComponentInParent<T>()
        {
            for (var t = _transform; t != null; t = t._parent)
            {
                var c = t._gameObject.GetComponent<T>();
                if (c != null)
                {
                    return c;
                }
            }
            return default;
        }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            for (var t = _transform; t != null; t = t._parent)
            {
                if (includeInactive || t._gameObject.activeInHierarchy)
                {
                    found.AddRange(t._gameObject.GetComponents<T>());
                }
            }
            return found.ToArray();
        }

        /// <summary>Finds an active object by name, or by a path of names separated by '/'.</summary>
        public static GameObject Find(string name)
        {
            var path = name.Trim('/').Split('/');
            foreach (var go in Engine.Objects.Where(g => g.activeInHierarchy && g.name == path[path.Length - 1]))
            {
                var t = go._transform;
                var i = path.Length - 1;
                while (i > 0 && t._parent != null && t._parent.name == path[i - 1])
                {
                    t = t._parent;
                    i--;
                }
                if (i == 0 && (!name.StartsWith("/") || t._parent == null))
                {
                    return go;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject _gameObject;

        public GameObject gameObject { get { return _gameObject; } }

        public Transform transform { get { return _gameObject._transform; } }

        public override string name
        {
            get { return _gameObject != null ? _gameObject.name : base.name; }
            set
            {
                if (_gameObject != null)
                {
                    _gameObject.name = value;
                }
                else
                {
                    base.name = value;
                }
            }
        }

        public bool CompareTag(string tag)
        {
            return _gameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return _gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return _gameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return _gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return _gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return _gameObject.GetComponentInParent<T>();
        }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            return _gameObject.GetComponentsInParent<T>(includeInactive);
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;
        internal bool _enabledState;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled != value)
                {
                    m_Enabled = value;
                    Engine.Sync(this);
                }
            }
        }

        public bool isActiveAndEnabled { get { return _enabledState; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken;
        internal bool _started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (_destroyed || _gameObject == null || !_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Engine.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine._owner == this)
            {
                Engine.StopCoroutine(routine);
            }
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this);
        }
    }
}
