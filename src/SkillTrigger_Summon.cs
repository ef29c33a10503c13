/*
 * Summons the configured monsters spread evenly across a fan in front of the caster at a fixed
 * distance. Action counts a timer down and spawns while it has expired, one per interval for
 * Sequence and Random, or all in one update for All; the trigger ends once every slot is filled.
 */
using UnityEngine;

/// <summary>
/// 召唤一组怪物，在释放者前方 angle 度的扇形上排开：Sequence 每 interval 秒按顺序一个，
/// Random 每 interval 秒随机一个，All 同时全部；召唤完结束
/// </summary>
public class SkillTrigger_Summon : SkillTrigger.SkillTriggerBase
{
    public enum ShotType
    {
        Sequence,
        Random,
        All,
    }

    /// <summary>
    /// 召唤点离释放者的距离
    /// </summary>
    public const float Distance = 2f;

    private int[] _monsterIds;
    private float _interval;
    private ShotType _shotType;
    private float _angle;
    private int _count;
    private float _nextTime;

    public SkillTrigger_Summon(int index, SubSkillBase skillBase, SkillTrigger.SkillTriggerConditionBase condition, int[] monsterIds, float interval, ShotType shotType, float angle) : base(index, skillBase, condition)
    {
        _monsterIds = monsterIds ?? new int[0];
        _interval = interval;
        _shotType = shotType;
        _angle = angle;
    }

    public override void Start()
    {
        base.Start();
        _count = 0;
        // Starting at zero makes the first monster appear on the first Action.
        _nextTime = 0;
    }

    public override void Action()
    {
        base.Action();
        _nextTime -= Time.deltaTime;
        // With a zero interval the reset value is still expired, so the loop spawns every monster
        // in one update, as All does.
        while (_count < _monsterIds.Length && (_nextTime <= 0 || _shotType == ShotType.All))
        {
            // Random may pick the same id more than once, but the fan slot still follows _count,
            // so positions stay evenly spread.
            int id = _shotType == ShotType.Random ? _monsterIds[RandomTool.Range(0, _monsterIds.Length)] : _monsterIds[_count];
            SummonAt(id, _count);
            _count++;
            _nextTime = _interval;
        }
        // An empty id list ends the trigger on its first Action without summoning.
        if (_count >= _monsterIds.Length)
        {
            End();
        }
    }

    private void SummonAt(int monsterId, int i)
    {
        Transform self = _subSkill.Ctrl.SelfTrans;
        // Example: three monsters over 90 degrees give step 45 and yaws of caster minus 45, caster
        // and caster plus 45; a single monster stands straight ahead.
        float step = _monsterIds.Length > 1 ? _angle / (_monsterIds.Length - 1) : 0;
        float yaw = self.eulerAngles.y - (_monsterIds.Length > 1 ? _angle / 2 : 0) + step * i;
        Vector3 dir = Quaternion.Euler(0, yaw, 0) * Vector3.forward;
        SkillTrigger_SummonMonster.Summon(_subSkill, monsterId, self.position + dir * Distance, new Vector3(0, yaw, 0));
    }
}
