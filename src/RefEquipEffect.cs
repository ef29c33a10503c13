/*
 * Holds equipment soul rows and finds one by id; a description is the language text for Desc
 * filled with Value.
 */
using System;

/// <summary>
/// 装备之魂：Type 1 技能（Value 是技能或被动的 id），2 生命加成%，3 攻击加成%，6 减伤
/// </summary>
[Serializable]
public class EquipEffectData
{
    public int Id;
    public int Type;
    /// <summary>
    /// Kept as a string because its meaning depends on Type.
    /// </summary>
    public string Value;
    /// <summary>
    /// 描述的文本 id，{0} 是 Value
    /// </summary>
    public int Desc;

    public string GetDesc()
    {
        return RefLanguageList.Instance.GetNewLanguage(Desc, Value);
    }
}

public class RefEquipEffectList : BaseRefDataSingleton<RefEquipEffectList, EquipEffectData>
{
    protected override string AssetPath
    {
        get { return "EquipEffect"; }
    }

    /// <summary>
    /// Linear scan returning the first match, or null when no row has that id.
    /// </summary>
    public EquipEffectData Get(int Id)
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
}
