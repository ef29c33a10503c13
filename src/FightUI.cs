/*
 * Fight-scene panels driven by the game mode. UIFightBase holds one reference to each panel, and
 * the panels reach each other and shared state through GameModeManager.Instance.UIFightBase. The
 * result panels build up gold, experience, rewards and materials during play and write them into
 * GameDataManager only when opened. The revive, give-up and skill choice panels close themselves
 * and move the mode on by setting its state or calling GameOver.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 战斗界面：结算、复活、无尽结算、技能选择、关卡事件和角色状态面板（面板只有逻辑）
/// </summary>
public class UIFightBase : MonoBehaviour
{
    public FightResultPanel ResultPanel;
    public RevivePanel RevivePanel;
    public EndlessResultPanel EndlessResultPanel;
    public SkillChoosePanel SkillPanel;
    public SkillChoosePanel SkillPanel2;
    public EventStatusPanel EventStaus;
    public RoleStatePanel RoleState;
    public GameEventPanel WndEvent;
    /// <summary>
    /// 本局学会的被动技能：id 到次数
    /// </summary>
    public Dictionary<string, int> LearnDic = new Dictionary<string, int>();
}

/// <summary>
/// 单局结算：本局的金币、经验、奖励和材料，打开时记入存档，这一局就此结束（存档的进度清掉）
/// </summary>
public class FightResultPanel : MonoBehaviour
{
    /// <summary>
    /// Reward ids are resolved through RefRewardList when the panel opens, and ids with no row are
    /// skipped.
    /// </summary>
    public List<int> RewardList = new List<int>();
    public StringBuilder Mats = new StringBuilder();
    public int Gold;
    private int _exp;
    private int _levelId;

    public int GetGameExp
    {
        get { return _exp; }
    }

    public void SetCurrentData(int levelId)
    {
        _levelId = levelId;
    }

    public void AddGold(int gold)
    {
        Gold += gold;
    }

    public void AddExpAndReward(int exp, List<int> rewards)
    {
        _exp += exp;
        RewardList.AddRange(rewards);
    }

    /// <summary>
    /// 材料 "id_数量"，以 '|' 分隔
    /// </summary>
    public void AddMats(string mats)
    {
        if (Mats.Length > 0)
        {
            Mats.Append('|');
        }
        Mats.Append(mats);
    }

    public void OnOpen()
    {
        gameObject.SetActive(true);
        GameDataManager.PlayerCurrencyGD += Gold;
        JsonValue levelUp = JsonUtilityPlus.ToObject(GameDataManager.PlayerLevelUpData);
        // Experience is added onto the stored "Exp" field rather than replacing it.
        levelUp.Add("Exp", levelUp.Get("Exp").GetInt() + _exp);
        GameDataManager.PlayerLevelUpData = JsonUtilityPlus.ToString(levelUp);
        JsonValue mats = JsonUtilityPlus.ToObject(GameDataManager.PlayerMats);
        foreach (string mat in Mats.ToString().ToStrs('|'))
        {
            int[] idCount = mat.ToInts('_');
            // Each "id_count" entry adds its count to the saved total for that id, so "3_5|3_2"
            // adds 7 to material 3.
            mats.Add(idCount[0].ToString(), mats.Get(idCount[0].ToString()).GetInt() + idCount[1]);
        }
        GameDataManager.PlayerMats = JsonUtilityPlus.ToString(mats);
        for (int i = 0; i < RewardList.Count; i++)
        {
            RewardData reward = RefRewardList.Instance.Get(RewardList[i]);
            if (reward != null)
            {
                CommonFunction.AddNewReward(reward);
            }
        }
        Debug.Log("Result: level " + _levelId + ", gold " + Gold + ", exp " + _exp + ", rewards " + RewardList.Count + ", mats " + Mats);
        // 章节打完时结算在 GameOver 之前打开：结束这一局，下次开始从下一章
        if (GameModeManager.Instance.GameMode.CurModeState != GameModeBase.ModeState.End)
        {
            GameModeManager.Instance.GameMode.GameOver();
        }
    }
}

/// <summary>
/// 复活：Revive 播激励广告，看完后主角满血复活（没有广告时不复活）；GiveUp 结束游戏
/// </summary>
public class RevivePanel : MonoBehaviour
{
    public Button btnRevive;
    public Button btnGiveUp;

    private void Awake()
    {
        CommonFunction.SetButtonClick(btnRevive, Revive);
        CommonFunction.SetButtonClick(btnGiveUp, GiveUp);
    }

    public void OnOpen()
    {
        gameObject.SetActive(true);
        Debug.Log("Revive?");
    }

    public void Revive()
    {
        // Everything in the callback happens only once the ad finishes, and until then the panel
        // stays open.
        AdsManager.instance.ShowRewardVideo(ADType.Reward, () =>
        {
            gameObject.SetActive(false);
            PlayerCtrl.LocalPlayerInstance.Reborn();
            // Setting MissionStart resumes play after the player is reborn.
            GameModeManager.Instance.GameMode.SetModeState(GameModeBase.ModeState.MissionStart);
        });
    }

    public void GiveUp()
    {
        gameObject.SetActive(false);
        // GameOver runs first, then the result panel that matches the mode, where endless mode
        // gets its own panel.
        GameModeManager.Instance.GameMode.GameOver();
        if (GameModeManager.Instance.GameMode is GameModeEndless)
        {
            GameModeManager.Instance.UIFightBase.EndlessResultPanel.OnOpen();
            return;
        }
        GameModeManager.Instance.UIFightBase.ResultPanel.OnOpen();
    }
}

/// <summary>
/// 无尽模式结算：打开时把金币记入存档，记下最高波数
/// </summary>
public class EndlessResultPanel : MonoBehaviour
{
    public int Gold;

    public void AddGold(int gold)
    {
        Gold += gold;
    }

    public void OnOpen()
    {
        gameObject.SetActive(true);
        GameDataManager.PlayerCurrencyGD += Gold;
        // Keeps the better wave, so a best of 12 stays 12 after a run ending at wave 9. The cast
        // assumes the current mode is GameModeEndless.
        GameDataManager.EndlessHighestLevel = Mathf.Max(GameDataManager.EndlessHighestLevel, (GameModeManager.Instance.GameMode as GameModeEndless).EndlessLevel);
        Debug.Log("Endless result: gold " + Gold + ", highest wave " + GameDataManager.EndlessHighestLevel);
    }
}

/// <summary>
/// 技能选择：从被动表随机三个，选中的学会，然后任务开始
/// </summary>
public class SkillChoosePanel : MonoBehaviour
{
    public PassiveData[] Options = new PassiveData[0];
    public Button[] btnOptions;

    private void Awake()
    {
        for (int i = 0; i < btnOptions.Length; i++)
        {
            // Copying i gives each listener its own index; capturing the loop variable directly
            // would leave every button with its final value.
            int index = i;
            CommonFunction.SetButtonClick(btnOptions[i], () => Choose(index));
        }
    }

    public void OnOpen(bool again)
    {
        gameObject.SetActive(true);
        Dictionary<int, int> counts = new Dictionary<int, int>();
        foreach (KeyValuePair<string, int> learned in GameModeManager.Instance.UIFightBase.LearnDic)
        {
            PassiveData p = RefPassiveDataList.Instance.Get(learned.Key);
            if (p != null)
            {
                int n;
                counts.TryGetValue(p.Type, out n);
                // Counts are summed by passive Type: two picks of one passive and one pick of
                // another with the same Type give that Type 3.
                counts[p.Type] = n + learned.Value;
            }
        }
        Options = RefPassiveDataList.Instance.GetRandomPassives(counts);
        Debug.Log("Choose a skill: " + string.Join(", ", System.Array.ConvertAll(Options, p => p.Id)));
    }

    public void Choose(int index)
    {
        // index must fall within Options, which GetRandomPassives filled in OnOpen.
        PassiveData passive = Options[index];
        Dictionary<string, int> learnDic = GameModeManager.Instance.UIFightBase.LearnDic;
        int n;
        learnDic.TryGetValue(passive.Id, out n);
        learnDic[passive.Id] = n + 1;
        PlayerCtrl.LocalPlayerInstance.SkillComponent.AddSkill(passive.Id, true);
        WndGameConsole.Instance.IsLevelUp = false;
        gameObject.SetActive(false);
        GameModeManager.Instance.GameMode.SetModeState(GameModeBase.ModeState.MissionStart);
    }
}

/// <summary>
/// 关卡事件的进度：完成的关卡数
/// </summary>
public class EventStatusPanel : MonoBehaviour
{
    public int CompletedLevels;

    public void UpdateOnLevelCompleted()
    {
        // Only counts up; nothing here resets it.
        CompletedLevels++;
    }
}

/// <summary>
/// 主角状态：最大血量
/// </summary>
public class RoleStatePanel : MonoBehaviour
{
    public int MaxHp;

    public void SetRoleHp(int maxHp)
    {
        // Only stores the value.
        MaxHp = maxHp;
    }
}

/// <summary>
/// 关卡事件窗口
/// </summary>
public class GameEventPanel : MonoBehaviour
{
    public int EventId;

    public void OnOpen(int id)
    {
        EventId = id;
        gameObject.SetActive(true);
        Debug.Log("Game event " + id);
    }
}
