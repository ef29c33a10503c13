/*
 * Skill trigger that stops the player's movement and spawns one monster per entry of the summon
 * list in a single pass at Start, then ends. TrySummon places each monster beside the shoot point,
 * alternating sides by index, pulls it back from any obstacle on layer 16, sets its health and
 * attack in endless mode, and gives it a temporary speed buff. Start has already used up the whole
 * list, so the first Action with a non-positive countdown calls End, which plays skill 0 on the
 * model and broadcasts BrokeAction_0.
 */
using System;
using UnityEngine;




public class SkillTrigger_ParallelSummon : SkillTrigger.SkillTriggerBase
{



    int[] summoned; //召唤列表
    PlayerCtrl ctrl;
    int _count;
    float _interval;
    float _time;
    Vector3 _offset;
    public SkillTrigger_ParallelSummon(int index, SubSkillBase subSkillBase, SkillTrigger.SkillTriggerConditionBase condition, int[] summoned, float interval, Vector3 offset) : base(index, subSkillBase, condition)
    {
        this.summoned = summoned;
        this._interval = interval;
        this._offset = offset;
    }


    public override void Start()
    {
        base.Start();
        _count = 0;
        // The cast expects the caster to be a PlayerCtrl; Action and End share ctrl afterwards,
        // and End checks it for null.
        ctrl = SubSkill.Ctrl as PlayerCtrl;
        ctrl.MoveComponent.Stop();
        SummonAction();

    }
    public override void Action()
    {
        base.Action();

        // _time counts down by frame time; once it is at or below zero the list is checked and the
        // countdown is reloaded with _interval.
        if (_time <= 0)
        {
            if (_count >= summoned.Length)
            {
                End();
                return;
            }
            _time = _interval;
            ctrl.modelEntity.PlaySkill(1);

        }
        else
        {
            _time -= Time.deltaTime;
        }
    }


    /// <summary>
    /// forward is a local offset from the shoot point: even indices use it as given and odd indices
    /// use its negation, so with offset (1,0,0) index 0 lands at local x 1 and index 1 at x -1.
    /// Indices past the list are ignored, and a monster id the data table does not return spawns
    /// nothing.
    /// </summary>
    void TrySummon(Vector3 forward,int index)
    {
        if (index >= summoned.Length)
        {
            return;
        }
        MonsterData monster = BaseRefDataSingleton<RefMonsterList, MonsterData>.Instance.Get(summoned[index]);
        if(monster != null)
        {
            Vector3 genPosition = _subSkill.Ctrl.modelEntity.Transform_ShootStartPoint.TransformPoint(forward * (index % 2 == 0 ? 1 : -1));
            // Casts from the spawn point along the shoot point's forward for the monster's radius
            // on layer 16; on a hit the spawn point moves back from the hit point by that radius,
            // so the monster does not overlap the obstacle.
            if (Physics.Raycast(new Ray(genPosition,_subSkill.Ctrl.modelEntity.Transform_ShootStartPoint.forward),out var hit, monster.Radius,1<<16))
            {
                genPosition = hit.point - _subSkill.Ctrl.modelEntity.Transform_ShootStartPoint.forward * monster.Radius;
            }
            CharacterBaseCtrl summonMonster= null;
            if (GameModeManager.Instance.GameMode is GameModeEndless)
            {
                SubMission_Endless mission = GameModeManager.Instance.CurMission.CurSubMission as SubMission_Endless;
                // Endless hp example: Hp 100, TopHp 120, rolled 110, BaseHp 20, DifficultyLevel 3,
                // EndlessAdd 0.5 gives ceil(130 * 2) = 260.
                int hp = RandomTool.Range(monster.Hp, monster.TopHp) + (mission.EcData == null ? 0 : mission.EcData.BaseHp);
                hp = Mathf.CeilToInt(hp * (1 + (mission.DifficultyLevel - 1) * MgrNewMain.instance.Params.EndlessAdd));
                summonMonster = RoomDataManager.instance.CreateMonster(monster, genPosition, _subSkill.Ctrl.SelfTrans.eulerAngles, hp, false);
                summonMonster.ppData.Attack = (mission.EcData == null ? 0 : mission.EcData.LevelAttack) + Mathf.CeilToInt((mission.DifficultyLevel - 1) * MgrNewMain.instance.Params.EndlessAtkAdd);

            }
            else
            {
                summonMonster = RoomDataManager.instance.CreateMonster(monster, genPosition, _subSkill.Ctrl.SelfTrans.eulerAngles, 0, true);
            }

            // Each summon gets PlayerSpeedPer 2, which a mode timer of 100 removes; the lambda
            // captures this call's monster and buff, so each timer removes only its own buff.
            BufferAddition buff = new BufferAddition();
            buff.PlayerSpeedPer = 2;
            summonMonster.TotalAddition.AddProperty(buff);
            TimerSystem.Inst.AddModeTimer(100, ()=> { summonMonster.TotalAddition.RemoveProperty(buff, true); }, false);
            
        }
    }
    public override void End()
    {
        base.End();
        if (ctrl != null)
        {
            ctrl.modelEntity.PlaySkill(0);
        }
        SubSkill.Notify.broadcast((ushort)SubSkillBase.SubSkillEvent.BrokeAction_0, false);
    }




    /// <summary>
    /// Calls TrySummon for every index and leaves _count equal to the list length, which is why the
    /// next Action ends the trigger.
    /// </summary>
    void SummonAction()
    {
        _count = 0;
        while (_count < summoned.Length)
        {   
            TrySummon(_offset,_count);
            _count++;
        }
    }
}
