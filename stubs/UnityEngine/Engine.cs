// Stand-in for the Unity engine: the frame loop the host drives, MonoBehaviour messages, coroutines, Time and object cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>What the host (the start program, the tests) uses to drive the engine stand-in.</summary>
    public static class EngineHost
    {
        /// <summary>Builds a scene's root objects for SceneManager loads; given the scene name.</summary>
        public static Func<string, IEnumerable<GameObject>> SceneLoader { get; set; }

        /// <summary>Set once Application.Quit was called.</summary>
        public static bool QuitRequested { get; internal set; }

        public static event Action Quit;

        /// <summary>Every Debug message, after it is written to the console.</summary>
        public static event Action<LogType, string> Logged;

        public static string PersistentDataPath
        {
            get { return Application.persistentDataPath; }
            set
            {
                Application._persistentDataPath = value;
                PlayerPrefs.Clear();
            }
        }

        public static void Frame(float deltaTime)
        {
            Engine.Frame(deltaTime);
            Input._keysDown.Clear();
            Input._mouseButtonsUp.Clear();
        }

        /// <summary>The key reads as pressed (GetKeyDown) during the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            Input._keysDown.Add(key);
        }

        /// <summary>The mouse button reads as released (GetMouseButtonUp) during the next frame.</summary>
        public static void ReleaseMouseButton(int button)
        {
            Input._mouseButtonsUp.Add(button);
        }

        /// <summary>Makes the object a stored asset (a prefab): out of the scene, it gets no messages.</summary>
        public static void RegisterAsset(string bundleName, string assetName, Object asset)
        {
            if (asset is GameObject go)
            {
                MakeAsset(go);
            }
            AssetBundle._registered[(bundleName, assetName)] = asset;
        }

        /// <summary>A new prefab root: components added to it and to its children wake only in instances.</summary>
        public static GameObject NewPrefab(string name)
        {
            var go = new GameObject(name, typeof(Transform), true);
            MakeAsset(go);
            return go;
        }

        private static void MakeAsset(GameObject go)
        {
            go.transform.SetParent(null, false);
            go._isAsset = true;
            Engine.RefreshActivation(go);
        }

        /// <summary>Sends OnApplicationQuit to every behaviour: the host is stopping.</summary>
        public static void Stop()
        {
            Engine.Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        /// <summary>Destroys every object and clears the loop, PlayerPrefs cache, scenes and registered assets.</summary>
        public static void Reset()
        {
            Engine.Reset();
            AssetBundle._registered.Clear();
            Caching.CleanCache();
            PlayerPrefs.Clear();
            Input._keysDown.Clear();
            Input._mouseButtonsUp.Clear();
            SceneManager.Reset();
            QuitRequested = false;
            Application.targetFrameRate = -1;
        }

        internal static void RaiseQuit()
        {
            QuitRequested = true;
            Quit?.Invoke();
        }

        internal static void RaiseLogged(LogType type, string message)
        {
            Logged?.Invoke(type, message);
        }
    }

    internal interface IWaitable
    {
        bool IsDone { get; }
    }

    internal static class Engine
    {
        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<(Object obj, float due)> _destroyQueue = new List<(Object, float)>();
        private static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();
        internal static bool InEndOfFrame;

        internal static IEnumerable<GameObject> Objects { get { return _objects.Where(g => g.Alive && !IsAssetTree(g)).ToList(); } }

        private static bool IsAssetTree(GameObject go)
        {
            return go.transform.root.gameObject._isAsset;
        }

        internal static void Register(GameObject go)
        {
            _objects.Add(go);
        }

        internal static void Register(MonoBehaviour behaviour)
        {
            _behaviours.Add(behaviour);
        }

        internal static void Frame(float deltaTime)
        {
            Time.Advance(deltaTime);
            Time.inFrame = true;
            try
            {
                RunFrame();
            }
            finally
            {
                Time.inFrame = false;
                InEndOfFrame = false;
            }
        }

        /// <summary>
        /// Unity also runs FixedUpdate and draws the frame in this loop; here neither happens: a
        /// frame is Start for new behaviours, Update, coroutines that can resume, LateUpdate,
        /// end-of-frame coroutines, then due destroys and pending scene loads.
        /// </summary>
        private static void RunFrame()
        {
            foreach (var b in Snapshot())
            {
                if (b._enabledState && !b._started && b.Alive)
                {
                    b._started = true;
                    if (Send(b, "Start") is IEnumerator routine)
                    {
                        b.StartCoroutine(routine);
                    }
                }
            }
            Phase("Update");
            foreach (var c in _coroutines.ToArray())
            {
                if (!c._stopped && !c._finished && c.Ready(false))
                {
                    c.Step();
                }
            }
            Phase("LateUpdate");
            // There is no rendering, so end of frame here is just after LateUpdate, where Unity
            // would resume WaitForEndOfFrame only after drawing the frame.
            InEndOfFrame = true;
            foreach (var c in _coroutines.ToArray())
            {
                if (!c._stopped && !c._finished && c.Ready(true))
                {
                    c.Step();
                }
            }
            InEndOfFrame = false;
            _coroutines.RemoveAll(c => c._stopped || c._finished);
            foreach (var entry in _destroyQueue.ToArray())
            {
                if (entry.due <= Time.time)
                {
                    _destroyQueue.Remove(entry);
                    DestroyNow(entry.obj);
                }
            }
            SceneManager.ProcessPending();
            _objects.RemoveAll(g => g._destroyed);
            _behaviours.RemoveAll(b => b._destroyed);
        }

        private static MonoBehaviour[] Snapshot()
        {
            return _behaviours.ToArray();
        }

        private static void Phase(string message)
        {
            foreach (var b in Snapshot())
            {
                if (b._enabledState && b._started && b.Alive)
                {
                    Send(b, message);
                }
            }
        }

        internal static void Broadcast(string message, params object[] args)
        {
            foreach (var b in Snapshot())
            {
                if (b._enabledState && b.Alive)
                {
                    Send(b, message, args);
                }
            }
        }

        /// <summary>Calls a message method found by reflection (any visibility, the most derived declaration); logs its exception.</summary>
        internal static object Send(MonoBehaviour target, string message, params object[] args)
        {
            var method = FindMessage(target.GetType(), message, args.Length);
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        private static MethodInfo FindMessage(Type type, string message, int parameterCount)
        {
            if (_messages.TryGetValue((type, message), out var found))
            {
                return found;
            }
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(flags).FirstOrDefault(m => m.Name == message && !m.IsGenericMethod && m.GetParameters().Length == parameterCount);
                if (found != null)
                {
                    break;
                }
            }
            _messages[(type, message)] = found;
            return found;
        }

        /// <summary>Walks the object's subtree and brings each behaviour in line with its object's active state.</summary>
        internal static void RefreshActivation(GameObject go)
        {
            if (go._destroyed)
            {
                return;
            }
            go._activeCached = go.activeInHierarchy;
            foreach (var c in go._components.ToArray())
            {
                Sync(c);
            }
            foreach (var child in go.transform._children.ToArray())
            {
                RefreshActivation(child.gameObject);
            }
        }

        /// <summary>Awake once its object is active, OnEnable/OnDisable as it becomes active and enabled or stops being so.</summary>
        internal static void Sync(Component component)
        {
            if (!(component is Behaviour behaviour) || component._destroyed)
            {
                return;
            }
            var go = component.gameObject;
            var active = go._activeCached && !go._destroying && !go._destroyed;
            var mono = behaviour as MonoBehaviour;
            if (active && mono != null && !mono._awoken)
            {
                mono._awoken = true;
                Send(mono, "Awake");
                active = go._activeCached && !go._destroying && !go._destroyed && !mono._destroyed;
            }
            if (active && behaviour.enabled && !behaviour._enabledState)
            {
                behaviour._enabledState = true;
                if (mono != null)
                {
                    Send(mono, "OnEnable");
                }
            }
            else if ((!active || !behaviour.enabled) && behaviour._enabledState)
            {
                behaviour._enabledState = false;
                if (mono != null)
                {
                    Send(mono, "OnDisable");
                }
            }
            if (!active && mono != null)
            {
                StopCoroutines(mono);
            }
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            _destroyQueue.Add((obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj._destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                MarkDestroying(go);
                RefreshActivation(go);
                DestroyTree(go);
                go.transform.Attach(null);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the Transform component is not permitted; destroy its GameObject.");
            }
            else if (obj is Component component)
            {
                if (component is Behaviour behaviour && behaviour._enabledState)
                {
                    behaviour._enabledState = false;
                    if (behaviour is MonoBehaviour m)
                    {
                        Send(m, "OnDisable");
                    }
                }
                SendDestroy(component);
                component._destroyed = true;
                component.gameObject._components.Remove(component);
            }
            else
            {
                obj._destroyed = true;
            }
        }

        private static void MarkDestroying(GameObject go)
        {
            go._destroying = true;
            foreach (var child in go.transform._children)
            {
                MarkDestroying(child.gameObject);
            }
        }

        /// <summary>OnDestroy for the whole tree, parents first, before any of it compares equal to null.</summary>
        private static void DestroyTree(GameObject go)
        {
            var tree = go.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToList();
            foreach (var c in tree.SelectMany(g => g._components).ToList())
            {
                SendDestroy(c);
            }
            foreach (var g in tree)
            {
                g._components.ForEach(c => c._destroyed = true);
                g._destroyed = true;
            }
        }

        private static void SendDestroy(Component c)
        {
            if (c is MonoBehaviour m)
            {
                StopCoroutines(m);
                if (m._awoken)
                {
                    Send(m, "OnDestroy");
                }
            }
        }

        internal static void Reset()
        {
            foreach (var go in _objects.ToArray().Where(g => !g._destroyed && g.transform.parent == null))
            {
                DestroyNow(go);
            }
            _objects.Clear();
            _behaviours.Clear();
            _coroutines.Clear();
            _destroyQueue.Clear();
            Time.Reset();
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine(owner, routine);
            _coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        internal static void StopCoroutine(Coroutine coroutine)
        {
            coroutine._stopped = true;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var c in _coroutines)
            {
                if (c._owner == owner)
                {
                    c._stopped = true;
                }
            }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds)
        {
            _seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour _owner;
        private readonly IEnumerator _routine;
        internal bool _stopped;
        internal bool _finished;
        private object _waitFor;
        private int _yieldFrame;
        private float _resumeTime;
        private bool _atEndOfFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            _routine = routine;
        }

        /// <summary>Whether what the routine last yielded lets it go on in this phase of the current frame.</summary>
        internal bool Ready(bool endOfFrame)
        {
            if (_atEndOfFrame)
            {
                return endOfFrame && Time.frameCount >= _yieldFrame;
            }
            if (endOfFrame || Time.frameCount <= _yieldFrame)
            {
                return false;
            }
            switch (_waitFor)
            {
                case WaitForSeconds _:
                    return Time.time >= _resumeTime;
                case Coroutine nested:
                    return nested._finished;
                case IWaitable waitable:
                    return waitable.IsDone;
                default:
                    return true;
            }
        }

        internal void Step()
        {
            bool more;
            try
            {
                more = _routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                _stopped = true;
                return;
            }
            if (!more)
            {
                _finished = true;
                return;
            }
            _waitFor = _routine.Current;
            _yieldFrame = Time.frameCount;
            _atEndOfFrame = _waitFor is WaitForEndOfFrame;
            if (_atEndOfFrame && (!Time.inFrame || Engine.InEndOfFrame))
            {
                _yieldFrame++;
            }
            if (_waitFor is WaitForSeconds wait)
            {
                _resumeTime = Time.time + wait._seconds;
            }
            else if (_waitFor is IEnumerator nested)
            {
                _waitFor = Engine.StartCoroutine(_owner, nested);
            }
        }
    }

    public static class Time
    {
        private static readonly Stopwatch _clock = Stopwatch.StartNew();
        private static float _time;
        private static float _deltaTime;
        internal static int frameCount;
        internal static bool inFrame;

        /// <summary>
        /// Time moves only by the delta the host passes to each frame, with no timeScale, unlike
        /// Unity, which measures each frame and scales it.
        /// </summary>
        public static float time { get { return _time; } }

        public static float deltaTime { get { return _deltaTime; } }

        public static float realtimeSinceStartup { get { return (float)_clock.Elapsed.TotalSeconds; } }

        internal static void Advance(float deltaTime)
        {
            _deltaTime = deltaTime;
            _time += deltaTime;
            frameCount++;
        }

        internal static void Reset()
        {
            _time = 0f;
            _deltaTime = 0f;
            frameCount = 0;
        }
    }

    /// <summary>Instantiate: copies an object tree with its serialized fields, re-pointing references inside the copied tree.</summary>
    internal static class Cloner
    {
        internal static Object Clone(Object original)
        {
            GameObject sourceRoot;
            if (original is GameObject g)
            {
                sourceRoot = g;
            }
            else if (original is Component c)
            {
                sourceRoot = c.gameObject;
            }
            else
            {
                return original.ShallowCopy();
            }
            var map = new Dictionary<Object, Object>();
            var copy = CloneTree(sourceRoot, null, map);
            copy.name = sourceRoot.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is Component)
                {
                    CopyFields(pair.Key, pair.Value, typeof(Object), map, 0);
                }
            }
            copy._activeSelf = sourceRoot._activeSelf;
            Engine.RefreshActivation(copy);
            return map[original];
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.transform.GetType(), false);
            copy.tag = source.tag;
            copy.transform.Attach(parent);
            copy._activeSelf = parent != null && source._activeSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var component in source._components.Where(c => !(c is Transform) && !c._destroyed))
            {
                map[component] = copy.AddComponentInternal(component.GetType());
            }
            foreach (var child in source.transform._children)
            {
                CloneTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        private static void CopyFields(object from, object to, Type stopAt, Dictionary<Object, Object> map, int depth)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = from.GetType(); t != null && t != stopAt; t = t.BaseType)
            {
                foreach (var field in t.GetFields(flags))
                {
                    // UnityEvent fields are skipped, so the copy's event fields are left as they
                    // are and the original's persistent listeners are not carried over, as they
                    // are by Unity's Instantiate.
                    if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false) || (!field.IsPublic && !field.IsDefined(typeof(SerializeField), false))
                        || typeof(Events.UnityEventBase).IsAssignableFrom(field.FieldType))
                    {
                        continue;
                    }
                    if (TryCopy(field.GetValue(from), field.FieldType, map, depth, out var value))
                    {
                        field.SetValue(to, value);
                    }
                }
            }
        }

        private static bool TryCopy(object value, Type type, Dictionary<Object, Object> map, int depth, out object copy)
        {
            copy = value;
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return true;
            }
            if (value is Object o)
            {
                copy = map.TryGetValue(o, out var mapped) ? mapped : o;
                return true;
            }
            if (depth > 7)
            {
                return false;
            }
            if (value is Array array && type.IsArray)
            {
                var element = type.GetElementType();
                var result = Array.CreateInstance(element, array.Length);
                for (var i = 0; i < array.Length; i++)
                {
                    if (TryCopy(array.GetValue(i), element, map, depth + 1, out var item))
                    {
                        result.SetValue(item, i);
                    }
                }
                copy = result;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var element = type.GetGenericArguments()[0];
                var result = (IList)Activator.CreateInstance(type);
                foreach (var entry in (IList)value)
                {
                    result.Add(TryCopy(entry, element, map, depth + 1, out var item) ? item : null);
                }
                copy = result;
                return true;
            }
            if (value.GetType().IsDefined(typeof(SerializableAttribute), false) && !(value is Delegate) && !value.GetType().IsGenericType)
            {
                copy = Activator.CreateInstance(value.GetType(), true);
                CopyFields(value, copy, typeof(object), map, depth + 1);
                return true;
            }
            return false;
        }
    }
}
