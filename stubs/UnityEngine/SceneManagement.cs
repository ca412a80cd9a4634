// Stand-in for the Unity engine: scene loads that ask the host (EngineHost.SceneLoader) for the new scene's root objects.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction, IWaitable
    {
        public bool isDone { get; internal set; }

        public float progress { get { return isDone ? 1f : 0f; } }

        bool IWaitable.IsDone { get { return isDone; } }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    /// <summary>A load happens at the end of the frame: the last scene's objects are destroyed (not those kept by DontDestroyOnLoad), then the host builds the new one.</summary>
    public static class SceneManager
    {
        private static string _activeScene = string.Empty;
        private static string _pending;
        private static readonly List<AsyncOperation> _operations = new List<AsyncOperation>();

        public static Scene GetActiveScene()
        {
            return new Scene { name = _activeScene };
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (EngineHost.SceneLoader == null)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: the host gave no scene loader.");
                return null;
            }
            _pending = sceneName;
            var operation = new AsyncOperation();
            _operations.Add(operation);
            return operation;
        }

        internal static void ProcessPending()
        {
            if (_pending == null)
            {
                return;
            }
            var sceneName = _pending;
            _pending = null;
            foreach (var go in Engine.Objects.Where(g => g.transform.parent == null && !g._keepOnLoad))
            {
                Engine.DestroyNow(go);
            }
            _activeScene = sceneName;
            var roots = EngineHost.SceneLoader?.Invoke(sceneName);
            roots?.ToList();
            foreach (var operation in _operations)
            {
                operation.isDone = true;
            }
            _operations.Clear();
        }

        internal static void Reset()
        {
            _activeScene = string.Empty;
            _pending = null;
            _operations.Clear();
        }
    }
}
