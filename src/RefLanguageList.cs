using System;
using UnityEngine;

/// <summary>
/// 文本表管理 程序使用引用方式直接调用，不要使用这个类
/// </summary>
public class RefLanguageList : BaseRefDataSingleton<RefLanguageList, LanguageData>
{
    /// <summary>
    /// Resource name of the language table that backs this list.
    /// </summary>
    protected override string AssetPath
    {
        get { return "Language"; }
    }

    /// <summary>
    /// Linear scan that returns the first row with a matching ItemId, or null when none matches.
    /// </summary>
    public LanguageData Get(int ItemId)
    {
        int count = refList.Count;
        for (int i = 0; i < count; i++)
        {
            if (refList[i].ItemId == ItemId)
            {
                return refList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// "English" reads the English column, "Chinese2" Traditional; every other value reads Name. An
    /// unknown id gives an empty string. When arguments are passed, the text is used as a
    /// string.Format pattern, so stray braces in it throw FormatException.
    /// </summary>
    public string GetNewLanguage(int _Id, params object[] _arg)
    {
        string _text = "";
        for (int i = 0; i < refList.Count; i++)
        {
            if (refList[i].ItemId == _Id)
            {
                if (GameDataManager.SystemLanguage == "Chinese")
                {
                    _text = refList[i].Name;
                    break;
                }
                else if (GameDataManager.SystemLanguage == "English")
                {
                    _text = refList[i].English;
                    break;
                }
                else if (GameDataManager.SystemLanguage == "Chinese2")
                {
                    _text = refList[i].Traditional;
                    break;
                }
                else
                {
                    _text = refList[i].Name;
                    break;
                }
            }
        }
        if (_arg.Length == 0)
        {
            return _text;
        }
        else
        {
            return string.Format(_text, _arg);
        }
    }

    static readonly string no_breaking_space = "\u00A0";

    public static string ClearSpace(string str)
    {
        if (str.Contains(" "))
        {
            return str.Replace(" ", no_breaking_space);
        }
        return str;
    }
}
