/*
 * Holds one rune's configuration as public fields, filled in argument order by the constructor;
 * Serializable lets Unity store and show them.
 */
using System;

[Serializable]
public class SpecialRuneData
{
    public int Id;
    public int Type;
    public float Duration;
    public int PointerType;
    public float Pointer_SmallSize;
    public float Pointer_CircleSize;

    public SpecialRuneData(int id, int type, float duration, int pointerType, float pointer_SmallSize, float pointer_CircleSize)
    {
        Id = id;
        Type = type;
        Duration = duration;
        PointerType = pointerType;
        Pointer_SmallSize = pointer_SmallSize;
        Pointer_CircleSize = pointer_CircleSize;
    }
}
