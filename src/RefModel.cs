using System;
using UnityEngine;

[Serializable]
public class ModelData
{
    public int Id;
    public string Name;
    public string English;
    public string Traditional;
    public string ModelName;
    public int WeaponId;
    public string DescriptionChinese;
    public string DescriptionEnglish;
    public string DescriptionChinese2;
    public string IconName;
    public string MoveSkillId;
    public int CurrencyCT;
    public string CurrencyGD;
    public string CurrencyGDIncome;
    public string SecondGDIncome;
    public string LowLvlBuy;
    public int UnLockLvl;
    public float FrequencyCount;
    public float ProgParams;
    public int FreeModelId;
    public int RewardCT;
    public int LvlUpExp;

    /// <summary>
    /// "English" reads English, "Chinese2" reads Traditional; every other language reads Name.
    /// </summary>
    public string GetName()
    {
        string result = "";
        if (GameDataManager.SystemLanguage == "Chinese")
        {
            result = Name;
        }
        else if (GameDataManager.SystemLanguage == "English")
        {
            result = English;
        }
        else if (GameDataManager.SystemLanguage == "Chinese2")
        {
            result = Traditional;
        }
        else
        {
            result = Name;
        }
        return result;
    }

    /// <summary>
    /// "English" reads DescriptionEnglish, "Chinese2" reads DescriptionChinese2; every other language
    /// reads DescriptionChinese.
    /// </summary>
    public string GetDesc()
    {
        string result = "";
        if (GameDataManager.SystemLanguage == "Chinese")
        {
            result = DescriptionChinese;
        }
        else if (GameDataManager.SystemLanguage == "English")
        {
            result = DescriptionEnglish;
        }
        else if (GameDataManager.SystemLanguage == "Chinese2")
        {
            result = DescriptionChinese2;
        }
        else
        {
            result = DescriptionChinese;
        }
        return result;
    }

}

/// <summary>
/// 模型数据(皮肤)
/// </summary>
public class RefModelList : BaseRefDataSingleton<RefModelList, ModelData>
{
    protected override string AssetPath
    {
        get { return "Model"; }
    }

    public ModelData Get(int Id)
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
    /// The id is rankLevel plus an offset drawn from minOffset up to 6. Below rank 16 the offset starts
    /// at 1-rankLevel, so the sum starts at 1; from rank 16 it starts at -15. The clamp to 1..row
    /// count assumes Ids run 1..N, and an id with no row falls back to 1.
    /// </summary>
    public int GetRandomModel(int rankLevel)
    {
        int minOffset = 1;
        if (rankLevel < 16)
        {
            minOffset = 1 - rankLevel;
        }
        else
            minOffset = -15;
        int id = rankLevel + RandomTool.Range(minOffset, 6);
        id = Mathf.Clamp(id, 1, refList.Count);
        ModelData md = Get(id);
        if (md != null)
        {
            return md.Id;
        }
        return 1;
    }
}
