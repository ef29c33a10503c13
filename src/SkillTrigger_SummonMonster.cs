/*
 * Summons one monster a set distance in front of the caster on start and ends at once. The static
 * Summon is shared with the other summon triggers: it looks the monster up, creates it, puts it on
 * the caster's team and, when the owning skill is a summon skill, registers the new monster with
 * it.
 */
using UnityEngine;

/// <summary>
/// 在释放者前方 distance 处召唤一个怪物（和释放者同一队），召唤技能时记入 SkillMain_Summon
/// </summary>
public class SkillTrigger_SummonMonster : SkillTrigger.SkillTriggerBase
{
    private int _monsterId;
    private float _distance;

    public SkillTrigger_SummonMonster(int index, SubSkillBase skillBase, SkillTrigger.SkillTriggerConditionBase condition, int monsterId, float distance) : base(index, skillBase, condition)
    {
        _monsterId = monsterId;
        _distance = distance;
    }

    public override void Start()
    {
        base.Start();
        Transform self = _subSkill.Ctrl.SelfTrans;
        Summon(_subSkill, _monsterId, self.position + self.forward * _distance, self.eulerAngles);
        End();
    }

    /// <summary>
    /// 召唤一个怪物：怪物表里没有时返回 null
    /// </summary>
    public static PlayerCtrl Summon(SubSkillBase subSkill, int monsterId, Vector3 pos, Vector3 euler)
    {
        MonsterData data = RefMonsterList.Instance.Get(monsterId);
        if (data == null)
        {
            Debug.LogError("召唤的怪物不存在: " + monsterId);
            // The callers shown ignore the return value, so a missing id only logs an error.
            return null;
        }
        PlayerCtrl monster = RoomDataManager.instance.CreateMonster(data, pos, euler);
        // Copying the team id makes the monster fight on the caster's side.
        monster.ppData.TeamID = subSkill.Ctrl.ppData.TeamID;
        SkillMain_Summon main = subSkill.SkillMain as SkillMain_Summon;
        // For other skill types the monster is created but not recorded by any skill.
        if (main != null)
        {
            main.AddListener();
            main.AddSummon(monster.OwnerID, monsterId.ToString());
        }
        return monster;
    }
}
