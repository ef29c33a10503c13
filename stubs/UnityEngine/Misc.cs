// Plain stand-in for the Unity engine: the small types the game names once (MinAttribute, AssetBundle, NavMeshAgent).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class MinAttribute : Attribute
    {
        public readonly float min;

        public MinAttribute(float min)
        {
            this.min = min;
        }
    }

    /// <summary>A loaded bundle; the game loads none, so this only unloads.</summary>
    public class AssetBundle : Object
    {
        public void Unload(bool unloadAllLoadedObjects)
        {
        }
    }
}

namespace UnityEngine.AI
{
    /// <summary>The navigation agent; the game only stops it.</summary>
    public class NavMeshAgent : Behaviour
    {
        public bool isStopped;
    }
}
