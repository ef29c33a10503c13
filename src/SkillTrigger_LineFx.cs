/*
 * Shows a line effect that stretches out from a start point. Start takes it from the pool, places,
 * activates and rotates it, and plays its idle animation. Action lengthens it every call and
 * counts down an optional life time, and End plays the attack animation and broadcasts the change
 * with true.
 */
using UnityEngine;

public class SkillTrigger_LineFx : SkillTrigger.SkillTriggerBase
{
    float _lifeTime;

    string _fxName;

    Vector3 _startPoint;

    GameObject _fx;

    bool _hasLifeTime;

    Quaternion _qua;

    public SkillTrigger_LineFx(int index, SubSkillBase subSkillBase, SkillTrigger.SkillTriggerConditionBase condition, string fxName, Vector3 startPoint, Quaternion qua, float lifeTime) : base(index, subSkillBase, condition)
    {
        _fxName = fxName;
        _startPoint = startPoint;
        _qua = qua;
        _lifeTime = lifeTime;
        // A life time of zero or less means Action never ends the trigger by itself.
        _hasLifeTime = _lifeTime > 0;
    }

    public override void Start()
    {
        base.Start();
        CreateFx(_startPoint);
        _fx.GetComponent<SkillCollider.SkillCollider>().Root.GetComponent<Animator>().Play("idle", 0, 0f);
        _fx.transform.rotation = _qua;
    }

    public override void Action()
    {
        base.Action();
        if (_hasLifeTime)
        {
            _lifeTime -= Time.deltaTime;
            if (_lifeTime <= 0)
            {

                End();
            }
        }

        // The z scale closes 10% of the gap to 80 on each call, so from 1 it goes to 8.9 and then
        // about 16.0, nearing 80 without ever reaching a fixed end.
        _fx.transform.localScale = new Vector3(1, 1, Mathf.Lerp(_fx.transform.localScale.z, 80, 0.1f));

    }

    public override void End()
    {
        base.End();
        _fx.GetComponent<SkillCollider.SkillCollider>().Root.GetComponent<Animator>().Play("attack", 0, 0f);
        SubSkill.Notify.broadcast(ConstDefine.E_Change_SkillTrigger, true);
    }
    /// <summary>
    /// Declared virtual so that derived triggers can override it; the E_SkillTrigger_CreateFx
    /// broadcast is sent whether or not the pool returned an effect.
    /// </summary>
    protected virtual void CreateFx(Vector3 initPos)
    {
        _fx = GamePool.instance.GetGO(_fxName, false, GamePool.PoolType.Effect);
        if (_fx != null)
        {
            _fx.transform.position = initPos;
            _fx.transform.localScale = Vector3.one;
            _fx.SetActive(true);
            if (_fx.GetComponent<SkillCollider.SkillCollider>() != null)
            {
                GameObject root = _fx.GetComponent<SkillCollider.SkillCollider>().Root;
                if (root != null)
                {
                    root.SetActive(true);
                }
            }
        }
        SubSkill.Notify.broadcast(ConstDefine.E_SkillTrigger_CreateFx, _fx);
        // Only the local player's own line effect shakes the camera.
        if (_subSkill.Ctrl == PlayerCtrl.LocalPlayerInstance)
        {
            GameCamera.instance.AtkShake(_subSkill.MainSkillId, GameCamera.SkillShakeType.Fire);
        }
    }
}
