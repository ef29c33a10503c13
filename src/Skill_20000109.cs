/*
 * Supplies data for a damage skill that takes everything except InitConfig from Skill_20000073. It
 * has null function data, a SelfArea pointer and fx data "109057_2_a" with "Skill1_Cast" and
 * offset text "0|0.25|2.25", with HitCount 999. It is registered under "20000109".
 */
using UnityEngine;
using SkillTrigger;
/// <summary>
/// 街星主靠近的时候不动 放大技能伤害
/// </summary>
public class Skill_20000109 : Skill_20000073
{
    public Skill_20000109()
    {
    }

    public override void InitConfig()
    {
        _id = "20000109";
        PointerDt skillPointerDt = new PointerDt(PointerType.SelfArea, 2, 99);
        RuneFxData _fxData = new RuneFxData("", "109057_2_a", "", 0,0, "Skill1_Cast", "0|0.25|2.25",0, 1f);
        _fxData.HitCount = 999;
        // The value passed here is a float literal, 12f.
        _dt = new RuneSkillData(_id, null, FunctionType.Damage, DamageType.AttackPercent, 1, 12f, skillPointerDt, _fxData);
        _dt.IgnoreInitCd = true;
        ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);

        ParseSkillTxt.Instance.AddConfig(_id, this);
    }
}
