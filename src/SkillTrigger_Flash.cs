/*
 * Moves the caster to a flash point ahead of it in Start and ends at once, so Action has nothing
 * left to do.
 */
using UnityEngine;
using Photon.Pun;

public class SkillTrigger_Flash : SkillTrigger.SkillTriggerBase
{
    private Vector3 _endPoint;
    /// <summary>
    /// Never assigned, so it holds the float default.
    /// </summary>
    private float _flashDis;

    public SkillTrigger_Flash(int index, SubSkillBase subSkillBase, SkillTrigger.SkillTriggerConditionBase condition) : base(index, subSkillBase, condition)
    {
    }

    public override void Start()
    {
        base.Start();
        // The caster is moved only when PhotonNetwork.IsMine is true; End runs either way.
        if (PhotonNetwork.IsMine)
        {
            _endPoint = SubSkill.Ctrl.transform.position + SubSkill.Ctrl.SelfTrans.forward * _flashDis;
            _endPoint.y = SubSkill.Ctrl.transform.position.y;
            _subSkill.Ctrl.transform.position = SkillTools.GetFlashPoint(SubSkill.Ctrl.transform.position, _endPoint);
        }
        // End only calls base.End, so no SKILLTRIGGER_ON_END is broadcast.
        End();
    }

    public override void Action()
    {
        base.Action();
    }

    public override void End()
    {
        base.End();
    }
}
