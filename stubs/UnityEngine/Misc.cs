// Plain stand-in for the Unity engine: the small types the game names once (MinAttribute, Input, AssetBundle, GraphicRaycaster, Slider,
// NavMeshAgent).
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

    /// <summary>Input: axes the host sets (Host.SetAxis, e.g. "Horizontal"/"Vertical" for the joystick); this host has
    /// no pointer, so no mouse button is ever held.</summary>
    public static class Input
    {
        internal static readonly System.Collections.Generic.Dictionary<string, float> Axes = new System.Collections.Generic.Dictionary<string, float>();

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetMouseButton(int button)
        {
            return false;
        }

        public static float GetAxis(string axisName)
        {
            float value;
            return Axes.TryGetValue(axisName, out value) ? value : 0f;
        }
    }

    public static partial class Host
    {
        /// <summary>Sets an input axis (-1 to 1) that Input.GetAxis reads until it is set again.</summary>
        public static void SetAxis(string axisName, float value)
        {
            Input.Axes[axisName] = Mathf.Clamp(value, -1f, 1f);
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

namespace UnityEngine.UI
{
    /// <summary>The canvas' input receiver; only enabled or not.</summary>
    public class GraphicRaycaster : Behaviour
    {
    }

    /// <summary>A slider holds its value.</summary>
    public class Slider : Behaviour
    {
        public float value;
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
