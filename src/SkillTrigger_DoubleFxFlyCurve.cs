/*
 * Sends two pooled effects from points beside the caster to a point ahead of it along mirrored
 * bowed paths, and drags the caster along the straight line to that point. Start fixes the starts,
 * the end point and the bow width, and tests the end point with a downward sphere cast. Action
 * moves a shared progress value from 0 to 100. If the cast hit something, Action then runs the
 * value back to 0. End recycles both effects and broadcasts SKILLTRIGGER_ON_END with false.
 */
using UnityEngine;
using EventT;

public class SkillTrigger_DoubleFxFlyCurve : SkillTrigger.SkillTriggerBase
{
    private string _fxName1;
    private string _fxName2;
    private Vector3 _fxOffset1;
    private Vector3 _fxOffset2;
    private GameObject _fx1;
    private GameObject _fx2;

    private bool _hasObstacle;
    /// <summary>
    /// Shared 0 to 100 progress for both effects and the caster; CurveFly reads it as t = _progress
    /// / 100.
    /// </summary>
    private float _progress;
    private Vector3 _startPos1;
    private Vector3 _startPos2;
    private Vector3 _endPos;
    private bool _isForward;
    private float _width;
    private Vector3 _playerStartPos;
    private float _dis;

    public SkillTrigger_DoubleFxFlyCurve(int index, SubSkillBase subSkillBase, SkillTrigger.SkillTriggerConditionBase condition, string fxName1, string fxName2, Vector3 fxOffset1, Vector3 fxOffset2, float dis) : base(index, subSkillBase, condition)
    {
        _fxName1 = fxName1;
        _fxName2 = fxName2;
        _fxOffset1 = fxOffset1;
        _fxOffset2 = fxOffset2;
        _dis = dis;
    }
    public override void Start()
    {
        base.Start();
        this._progress = 0f;
        this._isForward = true;
        this._playerStartPos = _subSkill.Ctrl.transform.position;
        this._startPos1 = _subSkill.Ctrl.SelfTrans.TransformPoint(this._fxOffset1);
        this._startPos2 = _subSkill.Ctrl.SelfTrans.TransformPoint(_fxOffset2);
        this._fx1 = GamePool.instance.GetGO(this._fxName1, true, GamePool.PoolType.Effect);
        this._fx2 = GamePool.instance.GetGO(this._fxName2, true, GamePool.PoolType.Effect);
        if (this._fx1 != null)
        {
            this._fx1.transform.position = this._startPos1;
            this._fx1.transform.position = new Vector3(_fx1.transform.position.x, 0.8f, _fx1.transform.position.z);
            this._fx1.transform.localScale = Vector3.one;
        }
        if (this._fx2 != null)
        {
            this._fx2.transform.position = this._startPos2;
            this._fx2.transform.position = new Vector3(_fx2.transform.position.x, 0.8f, _fx2.transform.position.z);
            this._fx2.transform.localScale = Vector3.one;
        }
        Vector3 forward = SubSkill.Ctrl.SelfTrans.forward;
        forward.y = 0f;
        // Forward is flattened but not renormalized, so the end point lies _dis ahead only when
        // the caster is level.
        _endPos = SubSkill.Ctrl.transform.position + forward * _dis;
        _endPos.y = SubSkill.Ctrl.transform.position.y;
        // The bow is 1.5 wide for every 8 units of flight to this run's end point.
        this._width = Vector3.Distance(_endPos, _subSkill.Ctrl.transform.position) / 8f * 1.5f;
        this._fx1.transform.LookAt(_endPos);
        this._fx2.transform.LookAt(_endPos);
        // Casts a 0.4-radius sphere 30 units down from 30 above the end point; any hit on the
        // masked layers makes the flight come back instead of ending at the far point.
        this._hasObstacle = Physics.SphereCast(new Ray(_endPos + new Vector3(0f, 30f, 0f), Vector3.down), 0.4f, 30f, 66560);
    }

    public override void Action()
    {
        base.Action();
        if (this._isForward)
        {
            // At 180 per second, the forward leg reaches 100 after about 0.56 seconds.
            this._progress += 180f * Time.deltaTime;
            this.CurveFly(_fx1, _startPos1, _endPos, true);
            this.CurveFly(_fx2, _startPos2, _endPos, false);
            _subSkill.Ctrl.transform.position = Vector3.Lerp(_playerStartPos, _endPos, _progress / 100f);
            if (_progress > 100f)
            {
                // With no obstacle, the caster stays at the end point, since Vector3.Lerp clamps t
                // to 1.
                if (!_hasObstacle)
                {
                    End();
                    return;
                }
                _progress = 100f;
                // Before reversing, trails are cleared and each effect is turned to face its own
                // start. This flips its local x axis, so on the way back each effect bows to the
                // other side of its line.
                if (_fx1.GetComponent<FxDuration>() != null)
                {
                    _fx1.GetComponent<FxDuration>().ClearTrailRenderPoint();
                }
                if (_fx2.GetComponent<FxDuration>() != null)
                {
                    _fx2.GetComponent<FxDuration>().ClearTrailRenderPoint();
                }
                _fx1.transform.LookAt(_startPos1);
                _fx2.transform.LookAt(_startPos2);
                this._isForward = false;
            }
        }
        else
        {
            // The return subtracts 3 per frame, not per second, so from 100 it takes 34 frames
            // whatever the frame rate.
            this._progress -= 3f;
            _subSkill.Ctrl.transform.position = Vector3.Lerp(_playerStartPos, _endPos, _progress / 100f);
            this.CurveFly(this._fx1, this._startPos1, this._endPos, true);
            this.CurveFly(this._fx2, this._startPos2, this._endPos, false);
            if (this._progress <= 0f)
            {
                this.End();
            }
        }
    }

    public override void End()
    {
        base.End();
        GamePool.instance.RecycleGO(this._fx1.name, _fx1.transform);
        GamePool.instance.RecycleGO(this._fx2.name, _fx2.transform);
        base.SubSkill.Notify.broadcast<bool>(EventID.SKILLTRIGGER_ON_END, false);
    }

    private void CurveFly(GameObject fx, Vector3 startPos, Vector3 endPos, bool isRight)
    {
        // Places the effect on the straight start-to-end line, then pushes it sideways along its
        // own local x axis.
        float t = _progress / 100f;
        Vector3 position = Vector3.Lerp(startPos, endPos, t);
        fx.transform.position = position;
        // The offset is width * sin(pi * t): zero at both ends and full width at t = 0.5. For
        // example, width 1.5 and t = 0.25 give about 1.06. isRight picks +x or -x, so the two
        // effects bow to opposite sides. A t above 1 makes the sine negative, which Mathf.Lerp
        // clamps to 0.
        Vector3 localPosition = new Vector3((float)((!isRight) ? -1 : 1) * Mathf.Lerp(0f, this._width, Mathf.Sin(t * Mathf.PI)), 0f, 0f);
        position = fx.transform.TransformPoint(localPosition);
        fx.transform.position = position;
    }
}
