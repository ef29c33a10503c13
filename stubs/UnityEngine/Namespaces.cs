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
    internal static class SceneManagementPlaceholder
    {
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
