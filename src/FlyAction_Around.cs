/*
 * Orbits an effect object around a character on the horizontal plane, spiralling slowly outward,
 * and returns a remaining budget each frame; Init must run before FlyUpdate, and Reset restores
 * the budget as scaled by Init.
 */
using UnityEngine;

public class FlyAction_Around : FlyActionBase
{
    private FlyAction.FlyParam _param;
    private float _moveDisDelta;
    private float _maxDis;
    private CharacterBaseCtrl _ctrl;
    private bool _firstFrame;
    private Vector3 _dir = Vector3.zero;
    private float _radius = 0.8f;

    public FlyAction_Around(CharacterBaseCtrl ctrl)
    {
        _ctrl = ctrl;
    }

    public override void Init(FlyAction.FlyParam param)
    {
        _param = param;
        _param.Speed *= 50f;
        // The budget is spent in degrees of orbit, so a Distance of 4 becomes 360, one full turn.
        _param.Distance *= 90f;
        _maxDis = _param.Distance;
        _firstFrame = true;
    }

    public override float FlyUpdate(GameObject fx)
    {
        if (_firstFrame)
        {
            // The first frame places the effect 0.8 units from the character, turned 60 degrees
            // from world forward.
            fx.transform.position = _ctrl.transform.position + Quaternion.Euler(0, -60, 0) * Vector3.forward * _radius;
            _firstFrame = false;
        }
        _moveDisDelta = _param.Speed * Time.deltaTime;
        // The activeSelf check means the effect is hidden and the broadcast sent only once after
        // death.
        if (_ctrl.HasDead && fx.activeSelf)
        {
            fx.SetActive(false);
            _ctrl.Notify.broadcast(CharacterBaseCtrl.TargetChange, false);
        }
        else
        {
            _dir = (fx.transform.position - _ctrl.transform.position).normalized;
            _dir.y = 0f;
            // This snaps the effect onto a flat ring whose radius scales with the character's
            // height scale.
            fx.transform.position = _ctrl.transform.position + _dir * _radius * _ctrl.transform.localScale.y;
            _radius += Time.deltaTime * 0.8f;
            fx.transform.RotateAround(_ctrl.transform.position, Vector3.up, _moveDisDelta);
        }
        // The budget keeps draining after death too.
        _param.Distance -= _moveDisDelta;
        return _param.Distance;
    }
    public override void Reset()
    {
        _param.Distance = _maxDis;
    }
}
