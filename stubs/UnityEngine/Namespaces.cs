// Plain stand-in for the Unity engine: UnityEvent and the namespaces the game names in using lines.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>Listeners added at run time; a copy made by Instantiate starts without them, as in Unity.</summary>
    [Serializable]
    public class UnityEvent
    {
        private readonly List<UnityAction> _listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => _listeners.Add(call);
        public void RemoveListener(UnityAction call) => _listeners.Remove(call);
        public void RemoveAllListeners() => _listeners.Clear();

        public void Invoke()
        {
            foreach (UnityAction call in _listeners.ToArray())
            {
                call?.Invoke();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> _listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => _listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => _listeners.Remove(call);
        public void RemoveAllListeners() => _listeners.Clear();

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in _listeners.ToArray())
            {
                call?.Invoke(arg0);
            }
        }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName)
        {
            this.oldName = oldName;
        }

        public string oldName { get; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive,
    }

    /// <summary>
    /// Scenes are plain views: loading "X" instantiates the view "Scenes/X" (Resources/Scenes/X.prefab.json) as the
    /// scene's root; unloading destroys it. Single loads also unload the other loaded scenes, keeping objects marked
    /// DontDestroyOnLoad (scenes here are whole views, so only their roots are considered).
    /// </summary>
    public static class SceneManager
    {
        private static readonly System.Collections.Generic.Dictionary<string, GameObject> _loaded = new System.Collections.Generic.Dictionary<string, GameObject>();

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (string name in new System.Collections.Generic.List<string>(_loaded.Keys))
                {
                    UnloadSceneAsync(name);
                }
            }
            GameObject prefab = Resources.Load<GameObject>("Scenes/" + sceneName);
            GameObject root = Object.Instantiate(prefab);
            root.name = sceneName;
            // With Additive, loading a name already loaded points the entry at the new root and
            // leaves the earlier root in place but no longer tracked, so UnloadSceneAsync can't
            // reach it; Unity keeps both as separate scenes.
            _loaded[sceneName] = root;
            // The scene's root already exists when this returns, and so does a completed
            // operation, unlike Unity, where an async load finishes on a later frame.
            return Done();
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            GameObject root;
            if (_loaded.TryGetValue(sceneName, out root))
            {
                _loaded.Remove(sceneName);
                Object.Destroy(root);
            }
            return Done();
        }

        private static AsyncOperation Done()
        {
            AsyncOperation op = new AsyncOperation();
            op.Complete();
            return op;
        }

        internal static void Reset()
        {
            _loaded.Clear();
        }
    }
}

namespace UnityEngine.AI
{
    internal static class AIPlaceholder
    {
    }
}

namespace UnityEngine.UI
{
    internal static class UIPlaceholder
    {
    }
}

namespace UnityEngine.Rendering
{
    internal static class RenderingPlaceholder
    {
    }
}

namespace UnityEngine.Networking
{
    internal static class NetworkingPlaceholder
    {
    }
}

namespace UnityEngine.Profiling
{
    internal static class ProfilingPlaceholder
    {
    }
}
