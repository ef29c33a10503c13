/*
 * Captures a snapshot of the local player's in-battle progress into serializable fields,
 * flattening lists and dictionaries into delimited strings. SaveData is the single entry point and
 * runs five setters in turn, each reading live game state from PlayerCtrl.LocalPlayerInstance,
 * WndGameConsole.Instance and GameModeManager.Instance. It can only work while a battle, its
 * console window and its result panel all exist. Lists are joined with '|' between entries and ';'
 * between the parts of one entry, with no leading or trailing separator.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;

[Serializable]
public class GameProgressData
{
    
    //游戏模式
    public RoomType GameMode;
    //玩家等级，从1开始
    public int PlayerLevel;
    public float FightExpPercent;
    public int GameExp;
    /// <summary>
    /// Text form of the result panel's Mats value, filled in by SetExpAndRewardList.
    /// </summary>
    public string Mats;
    public int Gold;
    //被动技能
    public string PassiveSkill;
    //学过的技能
    public string LearnSkill;
    public int Health;
    public int MaxHealth;
    //当前的关卡（单人模式）
    public int LevelId;
    //装备信息
    public string Equip;
    //复活次数
    public int ReviveCount;
    /// <summary>
    /// Reward ids from the result panel joined with '|', e.g. a list [5, 7, 9] becomes "5|7|9".
    /// </summary>
    public string SoloRewardStrs;

    //保存数据到结构体
    public void SaveData()
    {
        //设置基础数值
        SetBaseData();

        //设置被动技能
        SetPassiveSkill();

        //设置主动技能
        SetLearnSkill();
        
        SetEquipEffect();

        SetExpAndRewardList();
    }
    
    //基础数据
    private void SetBaseData()
    {
        CharacterBaseCtrl characterData = PlayerCtrl.LocalPlayerInstance;

        PlayerLevel = WndGameConsole.Instance.Level;
        //当前等级经验条数值
        FightExpPercent = WndGameConsole.Instance.mono.slider.value;
        Gold = WndGameConsole.Instance.gold;
        //当前血量和最大血量
        Health = characterData.Health;
        MaxHealth = characterData.MaxHealth;
        //游戏模式
        if (GameModeManager.Instance.GameMode is GameModeSolo)
        {
            // Solo mode stores the current mission's level id and endless mode its endless level;
            // any other mode leaves LevelId and GameMode unchanged.
            LevelId = GameModeManager.Instance.CurMission.LevelId;
            GameMode = RoomType.BlateSolo;
        }
        else if (GameModeManager.Instance.GameMode is GameModeEndless)
        {
            GameModeEndless gameModeEndless = GameModeManager.Instance.GameMode as GameModeEndless;
            LevelId = gameModeEndless.EndlessLevel;
            GameMode = RoomType.BlateEndless;
        }
        // Requires the current game mode to be a GameModeBasic, since the as-cast gives null
        // otherwise and reading ReviveCount then throws.
        ReviveCount = (GameModeManager.Instance.GameMode as GameModeBasic).ReviveCount;
    }

    //被动技能
    private void SetPassiveSkill()
    {
        List<SkillEntity_Passive> skills = PlayerCtrl.LocalPlayerInstance.SkillComponent.PassiveSkills;
        int count = skills.Count;
        StringBuilder str = new StringBuilder();
        // iCount counts only entries actually appended, so skills without a PassiveData row add no
        // stray separator; ids 3, missing, 8 give "3|8".
        int iCount = 0;
        for (int i = 0; i < count; i++)
        {
            PassiveData data = RefPassiveDataList.Instance.Get(skills[i].RuneSkillData.SkillId);
            if (data == null) continue;

            if (iCount > 0)
            {
                str.Append("|");
            }
            str.Append(data.Id);
            iCount++;
        }
        PassiveSkill = str.ToString();
    }
    
    //主动技能
    private void SetLearnSkill()
    {
        StringBuilder str = new StringBuilder();
        // Each entry becomes key;value in the dictionary's enumeration order, e.g. {"a":2,"b":1}
        // gives "a;2|b;1"; count runs down so no separator follows the last entry.
        Dictionary<string, int> learnDic = GameModeManager.Instance.UIFightBase.LearnDic;
        int count = learnDic.Count;
        foreach (var item in learnDic)
        {
            str.Append(item.Key + ";" + item.Value);
            count--;
            if (count > 0)
            {
                str.Append("|");
            }
        }
        LearnSkill = str.ToString();
    }

    //装备死亡触发属性
    private void SetEquipEffect()
    {
        StringBuilder str = new StringBuilder();
        PlayerCtrl player = PlayerCtrl.LocalPlayerInstance;
        // With no local player, Equip keeps whatever value it already had rather than being
        // cleared.
        if (player != null)
        {
            List<EquipEffectTrigger> triggers = player.WponComponent.effectTriggers;

            int count = triggers.Count;
            int iCount = 0;
            for (var i = 0; i < count; i++)
            {
                var item = triggers[i];
                // Only non-null triggers that still apply on death are saved, each as equip
                // type;trigger type;trigger count, for example "2;1;3".
                if (item != null && item.IsEffectiveOnDeath())
                {
                    if (iCount > 0)
                    {
                        str.Append("|");
                    }

                    str.Append((int)item.EquipType);
                    str.Append(";");
                    str.Append((int)item.Type);
                    str.Append(";");
                    str.Append(item.TriggerCount);
                    iCount++;
                }
    
            }
    
            Equip = str.ToString();
        }
    }
    
    

    private void SetExpAndRewardList()
    {
        StringBuilder str = new StringBuilder();
        List<int> rewardList = GameModeManager.Instance.UIFightBase.ResultPanel.RewardList;
        int count = rewardList.Count;
        int iCount = 0;
        for (int i = 0; i < count; i++)
        {
            if (iCount > 0)
            {
                str.Append("|");
            }
            str.Append(rewardList[i].ToString());
            iCount++;
        }

        GameExp = GameModeManager.Instance.UIFightBase.ResultPanel.GetGameExp;
        SoloRewardStrs = str.ToString();
        Mats = GameModeManager.Instance.UIFightBase.ResultPanel.Mats.ToString();
    }
}
