/*
 * Keeps the sub-skill's effect at the caster's TranFx point plus an offset. It snaps there in
 * Start and eases toward the point each frame in Action until _followTime runs out.
 */
using System;
using UnityEngine;

public class SkillTrigger_FollowAtker : SkillTrigger.SkillTriggerBase
{
    private float _followTime;
    private float _lerp;
    private Vector3 _offset;
    /// <summary>
    /// When true, the offset is in TranFx's local space and turns with it; otherwise it is a world
    /// offset.
    /// </summary>
    private bool _relative;
    private float _time;

    public SkillTrigger_FollowAtker(int index, SubSkillBase subSkillBase, SkillTrigger.SkillTriggerConditionBase condition,Vector3 offset, bool relative = false, float followTime = float.MaxValue, float lerp = 1f) : base(index, subSkillBase, condition)
    {
        this._followTime = followTime;
        this._lerp = lerp;
        this._relative = relative;
        this._offset = offset;
    }


    public override void Start()
    {
        base.Start();
        Vector3 followPos = Vector3.zero;
        if (this._relative)
        {
            followPos = this._subSkill.Ctrl.TranFx.TransformPoint(this._offset);
        }
        else
        {
            followPos = this._subSkill.Ctrl.TranFx.position + this._offset;
        }
        this._subSkill.Fx.transform.position = followPos;
    }

    public override void Action()
    {
        base.Action();
        this._time += Time.deltaTime;
        // The default float.MaxValue means the trigger never ends by time; _time is not reset in
        // Start.
        if (this._time >= this._followTime)
        {
            this.End();
            return;
        }
        Vector3 followPos = Vector3.zero;
        if (this._relative)
        {
            followPos = this._subSkill.Ctrl.TranFx.TransformPoint(this._offset);
        }
        else
        {
            followPos = this._subSkill.Ctrl.TranFx.position + this._offset;
        }
        // _lerp is the share of the gap closed per frame: 1 snaps, and 0.5 halves the gap each
        // frame, so the speed depends on frame rate.
        this._subSkill.Fx.transform.position = Vector3.Lerp(this._subSkill.Fx.transform.position, followPos, this._lerp);
    }
}
