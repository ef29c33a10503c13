/*
 * Moves a character each frame either toward a target point or along a stick direction, with a
 * target move taking priority. Move and SmartMove only store state; OnUpdate applies it while the
 * character is neither controlled nor holding still. Reaching the target clears the state and then
 * fires the stored callback.
 */
using UnityEngine;

/// <summary>
/// 角色移动：朝目标点移动到 stopDis 以内，或按摇杆方向移动
/// </summary>
public class MoveComponent_Normal : MoveComponent
{
    private bool _moving;
    private Vector3 _target;
    private float _stopDis;
    private Callback _finish;
    private Vector3 _dir;

    public override void Clear()
    {
        Stop();
    }

    public override void Move(Vector3 NextPoint, float stopDis, Callback MoveFinish)
    {
        _moving = true;
        _target = NextPoint;
        _stopDis = stopDis;
        _finish = MoveFinish;
    }

    public override void SmartMove(Vector3 lookAtV3)
    {
        _dir = new Vector3(lookAtV3.x, 0, lookAtV3.z);
    }

    public override void Stop()
    {
        _moving = false;
        _dir = Vector3.zero;
        _finish = null;
    }

    public override void ResetLastDir()
    {
        _dir = Vector3.zero;
    }

    public override void OnUpdate()
    {
        if (_ctrl.BuffManager.IsControlled() || _ctrl.MoveHolding)
        {
            return;
        }
        // Distance covered this frame.
        float step = _ctrl.MoveSpeed * Time.deltaTime;
        Transform t = _ctrl.SelfTrans;
        if (_moving)
        {
            // The target takes the character's own height, so only horizontal distance counts.
            Vector3 to = new Vector3(_target.x, t.position.y, _target.z);
            Face(to - t.position);
            if (SkillTools.XZMagnitude(t.position, to) > _stopDis)
            {
                // The step is capped at the distance left beyond stopDis: with stopDis 1, distance
                // 1.5 and step 2 it moves 0.5 and stops exactly at 1.
                t.position = Vector3.MoveTowards(t.position, to, Mathf.Min(step, SkillTools.XZMagnitude(t.position, to) - _stopDis));
            }
            // The 0.001 tolerance absorbs float error so arrival still registers.
            if (SkillTools.XZMagnitude(t.position, to) <= _stopDis + 0.001f)
            {
                // Copied before Stop clears it; the callback may start a new Move, which is not
                // undone.
                Callback finish = _finish;
                Stop();
                if (finish != null)
                {
                    finish();
                }
            }
        }
        else if (_dir.sqrMagnitude > 0.0001f)
        {
            Face(_dir);
            t.position += _dir.normalized * step;
        }
    }

    private void Face(Vector3 dir)
    {
        // Flattened so facing never tilts.
        dir.y = 0;
        if (dir.sqrMagnitude > 0.0001f)
        {
            _ctrl.MoveForward = dir.normalized;
            // MoveForward still updates when rotation is locked.
            if (!_ctrl.LockRotateWhenMove)
            {
                _ctrl.SelfTrans.rotation = Quaternion.LookRotation(dir);
            }
        }
    }
}
