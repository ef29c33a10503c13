/*
 * One talent effect table row with localized text; English selects the enUS columns and every
 * other language the default ones.
 */
using UnityEngine;
using System;

[Serializable] // 序列化
public class TalentEffectData
{
    public int ID;
    public int UnlockLv;
    public int Quality;
    public int Chance;
    public int MaxLv;
    public int BaseValue;
    public int Upgarde;
    public string Title;
    public string Title_enUS;
    public string Title_zhTW;
    public string Description;
    public string Description_enUS;
    public string Description_zhTW;

    public string GetName ()
    {
        if (GameDataManager.SystemLanguage == "English") {
            return Title_enUS;
        }
        return Title;
    }

    public string GetDescription (params object[] args)
    {

        if (GameDataManager.SystemLanguage == "English") {
            return string.Format (Description_enUS, args);
        }
        return string.Format (Description, args);
    }

    public string GetDescriptionByLevel (int lv)
    {
        // The level value is BaseValue plus Upgarde for each level above 1, filled into {0}, so
        // BaseValue 10, Upgarde 5 and level 3 give 20.
        return GetDescription ((lv - 1) * Upgarde + BaseValue);
    }
}
