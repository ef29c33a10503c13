// Plain stand-in for the Unity engine: the attributes the game's scripts carry (markers only, except SerializeField for serialization).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class HideInInspector : Attribute
    {
    }

    /// <summary>
    /// This and the attributes below it up to TextAreaAttribute derive straight from Attribute and
    /// may mark any target, while in Unity they derive from PropertyAttribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class HeaderAttribute(string header) : Attribute
    {
        public readonly string header = header;
    }

    [AttributeUsage(AttributeTargets.All)]
    public class TooltipAttribute(string tooltip) : Attribute
    {
        public readonly string tooltip = tooltip;
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class SpaceAttribute(float height = 8f) : Attribute
    {
        public readonly float height = height;
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class RangeAttribute(float min, float max) : Attribute
    {
        public readonly float min = min;
        public readonly float max = max;
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class MultilineAttribute(int lines = 3) : Attribute
    {
        public readonly int lines = lines;
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class TextAreaAttribute(int minLines = 3, int maxLines = 3) : Attribute
    {
        public readonly int minLines = minLines;
        public readonly int maxLines = maxLines;
    }

    /// <summary>A marker: AddComponent does not add the named components.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class RequireComponent(params Type[] types) : Attribute
    {
        public readonly Type[] types = types;
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class DisallowMultipleComponent : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class ExecuteAlways : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class AddComponentMenu(string menuName, int order = 0) : Attribute
    {
        public string componentMenu { get; } = menuName;
        public int componentOrder { get; } = order;
    }

    /// <summary>
    /// Only the menu name is kept; Unity's ContextMenu also takes a validate flag and a priority.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class ContextMenu(string itemName) : Attribute
    {
        public readonly string menuItem = itemName;
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }
}
