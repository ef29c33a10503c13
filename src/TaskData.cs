/*
 * One task table row. It looks up the localized name and description, and ParseValue splits Value
 * into Num and Condition and reads Rewards as points for groups up to 2.
 */
using UnityEngine;
using System;

[Serializable] // 序列化
public class TaskData
{
    public int Id;
    public string Name;
    public string English;
    public string Traditional;
    public string Desc;
    public string DescEnglish;
    public string DescTraditional;
    public int Group;
    public int Type;
    public string Value;
    public string Rewards;
    public int sortNum;
    /// <summary>
    /// English and Chinese2 select their own columns; every other language returns Name.
    /// </summary>
    public string GetName ()
    {
        string result = "";
        if (GameDataManager.SystemLanguage == "Chinese") {
            result = Name;
        }else if (GameDataManager.SystemLanguage == "English") {
            result = English;
        }else if (GameDataManager.SystemLanguage == "Chinese2") {
            result = Traditional;
        }else {
            result = Name;
        }
        return result;
    }

    public string GetDesc ()
    {
        string val = "";
        if (GameDataManager.SystemLanguage == "Chinese") {
            val = Desc;
        }else if (GameDataManager.SystemLanguage == "English") {
            val = DescEnglish;
        }else if (GameDataManager.SystemLanguage == "Chinese2") {
            val = DescTraditional;
        }else {
            val = Desc;
        }
        // The pieces of Value between '|' fill the placeholders in order, so Value 10|3 gives {0}
        // = 10 and {1} = 3.
        return string.Format (val, Value.Split ('|'));
    }

    public string Condition {
        get;
        private set;
    }

    public int Num {
        get;
        private set;
    }

    public void ParseValue ()
    {
        // Num comes from the text before the first '|' and Condition from the rest, so 10|3|4
        // gives 10 and 3|4, and a plain 10 gives an empty Condition. Non-numeric text makes
        // int.Parse throw.
        var t = Value.Contains ("|") ? Value.Substring (0, Value.IndexOf ("|")) : Value;
        Num = int.Parse (t);
        if (t.Length < Value.Length) {
            Condition = Value.Substring (t.Length + 1);
        } else {
            Condition = string.Empty;
        }
        // Rows in groups above 2 keep RewardPoints at 0.
        if (Group <= 2) {
            RewardPoints = int.Parse (Rewards);
        }
    }

    public int RewardPoints {
        get;
        private set;
    }
}
