/*
 * Thin static wrappers that forward messages and debug lines to Unity's Debug class, giving game
 * code a single logging entry point.
 */
using UnityEngine;

public enum DebugColor
{
    Null,
    Red,
    Green,
    Blue,
    Yellow,
    Purple,
}

/// <summary>
/// 游戏日志，写到 Debug
/// </summary>
public static class DebugGame
{
    public static void Log(object msg, DebugColor color = DebugColor.Null)
    {
        Debug.Log(msg);
    }

    public static void LogWarning(object msg)
    {
        Debug.LogWarning(msg);
    }

    public static void LogError(object msg)
    {
        Debug.LogError(msg);
    }

    public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
    {
        Debug.DrawLine(start, end, color, duration);
    }
}
