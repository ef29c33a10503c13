/*
 * Holds passive skill rows keyed by a string Id. RefPassiveDataList offers random choices from a
 * working pool, _tmpList, which Reset refills from the table on load and after every draw. The
 * draw filters out passives by unlocked chapter, by room mode, by the NeedCombine flag, and by
 * per-type caps that SetMaxLimit takes from the table. Other members return localized names and
 * descriptions, turn Value and Value2 into display numbers from the local player's stats, and
 * check saved learned skills.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class PassiveData
{
    public string Id;
    public string Name;
    public string English;
    public string Traditional;
    public int IsProperty;
    public int Type;
    public int Quality;
    public float Value;
    public float Value2;

    public string Description;
    public string Description_English;
    public string Description_Traditional;

    public string Icon_Id;
    /// <summary>
    /// 最大叠加的数量
    /// </summary>
    public int MaxCount;

    /// <summary>
    /// 所需熔合的数量
    /// </summary>
    public int NeedCombine;

    /// <summary>
    /// 所需章数才可以使用
    /// </summary>
    public int UnlockChapter;

    /// <summary>
    /// 需要再次学习的数量
    /// </summary>
    public int NeedLearnAgain;

    /// <summary>
    /// 是否有模式不能使用
    /// </summary>
    public int UnUseInMode;

    public string Remark;
}

/// <summary>
/// 技能表情管理
/// </summary>
public class RefPassiveDataList : BaseRefDataSingleton<RefPassiveDataList, PassiveData>
{
    protected override string AssetPath
    {
        get { return "PassiveData"; }
    }

    public PassiveData Get(string Id)
    {
        int count = refList.Count;
        for (int i = 0; i < count; i++)
        {
            if (refList[i].Id == Id)
            {
                return refList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Parses the saved JSON array of SkillJson on every call. It returns true if any entry's
    /// SkillId equals passiveId, and false when nothing is saved.
    /// </summary>
    public bool GetHasLearn(string passiveId)
    {
        var skillArr = new SkillJson[0];
        bool hasLearned = false;
        if (!string.IsNullOrEmpty(GameDataManager.HasLearnSkill))
        {
            skillArr = JsonHelper.getJsonArray<SkillJson>(GameDataManager.HasLearnSkill, false);
            if (skillArr != null)
            {
                int i = 0, len = skillArr.Length;
                for (; i < len; i++)
                {
                    if (skillArr[i].SkillId == passiveId)
                    {
                        hasLearned = true;
                        break;
                    }
                }
            }
        }
        return hasLearned;
    }

    /// <summary>
    /// 按类型限制数量
    /// </summary>
    protected Dictionary<int, int> _maxLimit = new Dictionary<int, int>();
    /// <summary>
    /// The first row of each Type sets that type's cap, and later rows of the same Type are
    /// ignored. Keys are never removed, so a second call keeps the caps it already has.
    /// </summary>
    public void SetMaxLimit()
    {
        int count = this.refList.Count;
        for (int i = 0; i < count; i++)
        {
            PassiveData p = this.refList[i];
            if (!_maxLimit.ContainsKey(p.Type))
            {
                _maxLimit.Add(p.Type, p.MaxCount);
            }
        }
    }

    protected override void OnLoaded()
    {
        // The pool must be full before the first GetRandomPassives call, which is why it is filled
        // here.
        this.Reset();
        SetMaxLimit();
    }

    List<PassiveData> _tmpList = new List<PassiveData>();

    /// <summary>
    /// 获取随机的技能
    /// </summary>
    /// <param name="customDic">用来限制每次抽取的数量</param>
    /// <param name="resultCount">获取的数量</param>
    /// <returns></returns>
    public PassiveData[] GetRandomPassives(Dictionary<int, int> customDic, int resultCount = 3)
    {
        int maxUnlockChapter = RefLevelList.Instance.Get(GameDataManager.CurrentLevel).Chapter;
        Array passiveTypes = Enum.GetValues(typeof(PassiveType));
        List<int> removeType = new List<int>();
        foreach (int type in passiveTypes)
        {
            if (customDic.ContainsKey(type) && customDic[type] >= _maxLimit[type])
            {
                removeType.Add(type);
            }
        }
        // Removes entries in place and advances i only when the current entry is kept, so no entry
        // is skipped.
        for (int i = 0; i < _tmpList.Count;)
        {
            PassiveData p = _tmpList[i];
            // Keeps a passive only if its chapter is unlocked, it is not blocked in the current
            // RoomType, its NeedCombine is not 1, and its type is not capped.
            if (maxUnlockChapter < p.UnlockChapter || p.UnUseInMode == (int)GameDataManager.RoomType || p.NeedCombine == 1
                || removeType.Contains(p.Type))
            {
                _tmpList.RemoveAt(i);
                continue;
            }
            i++;
        }

        List<PassiveData> resultList = new List<PassiveData>();
        // Draws without replacement, so the results are distinct rows. resultCount must not exceed
        // the number of passives left after filtering.
        for (int i = 0; i < resultCount; i++)
        {
            int r = RandomTool.Range(0, _tmpList.Count);
            resultList.Add(_tmpList[r]);
            _tmpList.RemoveAt(r);
        }
        // Refills the pool, so the filtering and removals of this call do not carry over to the
        // next one.
        this.Reset();
        return resultList.ToArray();
    }
    /// <summary>
    /// Chooses the column by GameDataManager.SystemLanguage in the same way as
    /// GetName(PassiveData). An unknown id gives an empty string.
    /// </summary>
    public string GetName(string _Id)
    {
        string _text = "";
        for (int i = 0; i < refList.Count; i++)
        {
            if (refList[i].Id == _Id)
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
        return _text;
    }

    public string GetName(PassiveData passive)
    {
        string result;
        if (GameDataManager.SystemLanguage == "Chinese")
        {
            result = passive.Name;
        }
        else if (GameDataManager.SystemLanguage == "English")
        {
            result = passive.English;
        }
        else if (GameDataManager.SystemLanguage == "Chinese2")
        {
            result = passive.Traditional;
        }
        else
        {
            result = passive.Name;
        }
        return result;
    }

    /// <summary>
    /// With values, the text is used as a string.Format pattern, so stray braces in it throw
    /// FormatException.
    /// </summary>
    public string GetDesc(PassiveData passive, params string[] values)
    {
        string result;
        if (GameDataManager.SystemLanguage == "Chinese")
        {
            result = passive.Description;
        }
        else if (GameDataManager.SystemLanguage == "English")
        {
            result = passive.Description_English;
        }
        else if (GameDataManager.SystemLanguage == "Chinese2")
        {
            result = passive.Description_Traditional;
        }
        else
        {
            result = passive.Description;
        }
        if (values.Length == 0)
        {
            return result;
        }
        else
        {
            return string.Format(result, values);
        }
    }

    public void Reset()
    {
        this._tmpList.Clear();
        this._tmpList.AddRange(this.refList);
    }

    /// <summary>
    /// Returns the display strings for a description. Values are scaled by the local player's
    /// Attack or MaxHealth and rounded, so Attack 200 with value 0.15 gives "30". Skill_20000060
    /// shows value unchanged. Types not listed give an empty list.
    /// </summary>
    public List<string> GetDescValue(int type, float value, float value2)
    {
        var result = new List<string>();
        switch ((PassiveType)type)
        {
            case PassiveType.AddAttack:
            case PassiveType.FireAttack:
            case PassiveType.LightnningAttack:
            case PassiveType.PoisonAttack:
            case PassiveType.LightAttack:
            case PassiveType.BombAfterDead:
            case PassiveType.UseSkill:
            case PassiveType.OtherDamage:
            case PassiveType.Ghost:
            //特殊技能
            case PassiveType.Skill_20000037:
            case PassiveType.Skill_20000038:
            case PassiveType.Skill_20000036:
            case PassiveType.Skill_20000035:
            case PassiveType.Skill_20000057:
            case PassiveType.Skill_20000058:
            case PassiveType.Skill_20000059:
            case PassiveType.Skill_20000061:
            case PassiveType.OtherDamage_2:
                result.Add(Mathf.RoundToInt(PlayerCtrl.LocalPlayerInstance.ppData.Attack * value).ToString());
                break;
            case PassiveType.Skill_20000060:
                result.Add(value.ToString());
                break;
            //加血
            case PassiveType.AddHeart:
            case PassiveType.AddHeartWhenPass:
            case PassiveType.IncreaseMaxHpAddSpeed:
            case PassiveType.HitPlayerRecoverHp:
                result.Add(Mathf.RoundToInt(PlayerCtrl.LocalPlayerInstance.MaxHealth * value).ToString());
                break;
            // The first number is MaxHealth × value and the second is Attack × value2, in that
            // order.
            case PassiveType.IncreaseMaxHpAddAtk:
            case PassiveType.IntervalRecoverHp:
                result.Add(Mathf.RoundToInt(PlayerCtrl.LocalPlayerInstance.MaxHealth * value).ToString());
                result.Add(Mathf.RoundToInt(PlayerCtrl.LocalPlayerInstance.ppData.Attack * value2).ToString());
                break;
            case PassiveType.KillEnemyAddAtk:
                result.Add(Mathf.RoundToInt(PlayerCtrl.LocalPlayerInstance.ppData.Attack * value).ToString());
                result.Add(Mathf.RoundToInt(PlayerCtrl.LocalPlayerInstance.ppData.Attack * value2).ToString());
                break;
        }
        return result;
    }

    /// <summary>
    /// 获取当前最大解锁了多少章
    /// </summary>
    /// <returns></returns>
    public int GetMaxUnlockChapter()
    {
        // The largest UnlockChapter in the table, or 0 when no row has a positive one.
        int count = refList.Count;
        int resultValue = 0;
        for (int i = 0; i < count; i++)
        {
            if (refList[i].UnlockChapter > resultValue)
            {
                resultValue = refList[i].UnlockChapter;
            }
        }
        return resultValue;
    }


    /// <summary>
    /// 获取当前解锁章的技能列表
    /// </summary>
    /// <param name="unlockChapter"></param>
    /// <returns></returns>
    public List<PassiveData> GetDtByUnlockChapter(int unlockChapter)
    {
        // Matches UnlockChapter exactly, not "at or below".
        List<PassiveData> list = new List<PassiveData>();
        int count = refList.Count;
        for (int i = 0; i < count; i++)
        {
            PassiveData passive = refList[i];
            if (unlockChapter == passive.UnlockChapter)
            {
                list.Add(passive);
            }
        }
        return list;
    }

}
