/*
 * Supplies data for a damage skill that takes everything except InitConfig from Skill_20000034. It
 * has null function data, a SelfArea pointer and fx data "Golem_skill4_a" with "Skill3_Cast", and
 * offset text "0|0|1". It is registered under "20000108".
 */
using UnityEngine;
using SkillTrigger;
/// <summary>
/// 机关人
/// </summary>
public class Skill_20000108 : Skill_20000034
{
    public Skill_20000108()
    {
    }

    public override void InitConfig()
    {
        _id = "20000108";
        PointerDt skillPointerDt = new PointerDt(PointerType.SelfArea, 2, 6);
        // This call passes seven arguments, where the sibling skills pass nine.
        RuneFxData _fxData = new RuneFxData("", "Golem_skill4_a", "", 0, 0, "Skill3_Cast", "0|0|1");
        _fxData.HitCount = 999;
        _dt = new RuneSkillData(_id, null, FunctionType.Damage, DamageType.AttackPercent, 1, 6, skillPointerDt, _fxData);
        _dt.IgnoreInitCd = true;
        ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);

        ParseSkillTxt.Instance.AddConfig(_id, this);
    }
}
