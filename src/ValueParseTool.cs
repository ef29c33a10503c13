/*
 * Parses config strings with invariant culture, so decimal points read the same on every locale.
 * Lists split on a separator with empty pieces dropped, and unparseable pieces become 0 rather
 * than throwing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// 配置字符串解析，也可作为 string 的扩展方法使用
/// </summary>
public static class ValueParseTool
{
    /// <summary>
    /// 空或无法解析时返回 0
    /// </summary>
    public static int ToInt(this string s)
    {
        int v;
        if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v))
        {
            return v;
        }
        // Falls back to float parsing, so "2.7" gives 2 by truncation and "-2.7" gives -2.
        return (int)ToFloat(s);
    }

    public static float ToFloat(this string s)
    {
        float v;
        // TryParse leaves 0 on failure, so null, empty or bad text yields 0.
        float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v);
        return v;
    }

    /// <summary>
    /// 空字符串得到空数组
    /// </summary>
    public static string[] ToStrs(this string s, char separator = '|')
    {
        if (string.IsNullOrEmpty(s))
        {
            return new string[0];
        }
        // Empty pieces are dropped, so "1||2" gives two entries and later positions shift.
        return s.Split(new char[] { separator }, StringSplitOptions.RemoveEmptyEntries);
    }

    public static int[] ToInts(this string s, char separator = '|')
    {
        return Array.ConvertAll(ToStrs(s, separator), ToInt);
    }

    public static float[] ToFloats(this string s, char separator = '|')
    {
        return Array.ConvertAll(ToStrs(s, separator), ToFloat);
    }

    /// <summary>
    /// "x|y|z" 转为 Vector3，缺少的分量为 0
    /// </summary>
    public static Vector3 ToVector(this string s, char separator = '|')
    {
        float[] f = ToFloats(s, separator);
        // Example: "1|2" gives (1, 2, 0).
        return new Vector3(f.Length > 0 ? f[0] : 0, f.Length > 1 ? f[1] : 0, f.Length > 2 ? f[2] : 0);
    }

    /// <summary>
    /// "a_b;c_d" 把 a 到 b、c 到 d 的整数加入列表，"a" 只加 a
    /// </summary>
    public static void AddIntRanges(ref List<int> list, string s, char separator, char rangeSeparator)
    {
        // Example with ';' and '_': "1_3;7" adds 1, 2, 3 and 7.
        foreach (string range in ToStrs(s, separator))
        {
            int[] r = ToInts(range, rangeSeparator);
            if (r.Length == 0)
            {
                continue;
            }
            // A single value makes a one-number range; a start above the end adds nothing, so
            // "5_3" adds no numbers.
            int end = r.Length > 1 ? r[1] : r[0];
            for (int i = r[0]; i <= end; i++)
            {
                list.Add(i);
            }
        }
    }
}
