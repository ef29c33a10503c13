/*
 * Spawns one monster per id around the sub-skill's start point, fanned across a half circle
 * centred on the direction away from the local player. The trigger then ends at once with a
 * positive dart result. Each spawned monster gets a speed bonus, which a mode timer with delay 200
 * later removes from those still alive. Ids with no monster data are skipped.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 分身
/// </summary>
public class SkillTrigger_Division : SkillTrigger.SkillTriggerBase
{
    int[] childs;
    List<CharacterBaseCtrl> _list;
    float _time;
    BufferAddition _property;
    float _divisionSpeed;
    public SkillTrigger_Division(int index, SubSkillBase subSkillBase, SkillTrigger.SkillTriggerConditionBase condition, int[] param,float divisionSpeed=4f) : base(index, subSkillBase, condition)
    {
        childs = param;
        _divisionSpeed = divisionSpeed;
    }

    public override void Start()
    {
        base.Start();
        if (childs != null && childs.Length > 0)
        {
            _property = new BufferAddition();
            _property.PlayerSpeedPer = _divisionSpeed;
            _list = new List<CharacterBaseCtrl>();
            Vector3 startPos = _subSkill.SkillTarget.StartPos;
            Vector3 start = Quaternion.LookRotation(startPos-PlayerCtrl.LocalPlayerInstance.SelfTrans.position).eulerAngles;
            Vector3 diff = Vector3.zero;
            // CalcAngle turns the centre yaw into the first monster's yaw and sets the per-monster
            // step.
            CalcAngle(ref start, ref diff, childs.Length);
            for (int i = 0; i < childs.Length; i++)
            {
                MonsterData monsterData = BaseRefDataSingleton<RefMonsterList, MonsterData>.Instance.Get(childs[i]);
                if (monsterData != null)
                {
                    // The index counts skipped ids too, so a missing monster leaves a gap in the
                    // fan.
                    Vector3 euler = start + diff * i;
                    Vector3 forward = Quaternion.AngleAxis(euler.y, Vector3.up) * Vector3.forward;
                    // Each monster is placed its own radius out from the start point. A PlayerBody
                    // hit within that radius pulls it back to one radius short of the hit point.
                    Vector3 pos = startPos + forward * monsterData.Radius;
                    RaycastHit hit;
                    if (Physics.Raycast(new Ray(startPos, forward), out hit, monsterData.Radius, (int)CloudConst.LayerMask.PlayerBody))
                    {
                        pos = hit.point - forward * monsterData.Radius;
                    }
                    CharacterBaseCtrl ctrl = RoomDataManager.instance.CreateMonster(monsterData, pos, euler);
                    if (ctrl != null)
                    {
                        ctrl.TotalAddition.AddProperty(_property);
                        _list.Add(ctrl);
                    }
                }
            }

            // The list is captured by the timer, so monsters that died in the meantime are
            // skipped.
            TimerSystem.Inst.AddModeTimer(200, () =>
            {
                for (int j = 0; j < _list.Count; j++)
                {
                    if (_list[j] != null && !_list[j].HasDead)
                        _list[j].TotalAddition.RemoveProperty(_property, true);
                }
            });
        }
        // End runs inside Start, so the trigger finishes on the same frame whatever was spawned.
        End();
    }

    /// <summary>
    /// Spreads count yaws evenly within 90 degrees either side of the centre. Odd counts keep one
    /// yaw on the centre: 3 gives step 45 and -45, 0, 45, while 1 leaves diff zero. Even counts
    /// straddle the centre: 2 gives -45 and 45, and 4 gives -67.5, -22.5, 22.5 and 67.5.
    /// </summary>
    void CalcAngle(ref Vector3 start, ref Vector3 diff, int count)
    {
        if (count % 2 == 1)//奇数
        {
            int sideCount = (count - 1) / 2;
            if (sideCount > 0)
            {
                float angleStep = 90f / (sideCount+1);
                diff = Vector3.up * angleStep;
                start = start - Vector3.up * (90f - angleStep);
            }
        }
        else//偶数
        {
            float absolute = 90f / count;
            diff = Vector3.up * 2*absolute;
            start = start - Vector3.up * (90f - absolute);
        }
    }

    public override void End()
    {
        base.End();
        SubSkill.Notify.broadcast(SkillNotifyType.OnEvent_DartSkillResult, true);
    }
}
