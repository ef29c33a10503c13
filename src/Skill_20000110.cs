/*
 * Supplies data for a damage skill that takes everything except InitConfig from Skill_20000071. It
 * has null function data, a SelfArea pointer and fx data "109057_1_1_a" with "GroundDiveIn" and
 * offset text "0|-0.2|0", with HitCount 999. It is registered under "20000110".
 */
using UnityEngine;
using SkillTrigger;
/// <summary>
/// 街星技能一
/// </summary>
public class Skill_20000110 : Skill_20000071
{
    public Skill_20000110()
    {
    }

    public override void InitConfig()
    {
        _id = "20000110";
        PointerDt skillPointerDt = new PointerDt(PointerType.SelfArea, 2, 999);
        RuneFxData _fxData = new RuneFxData("", "109057_1_1_a", "", 0,0, "GroundDiveIn", "0|-0.2|0",0, 1f);
        _fxData.HitCount = 999;
        // The data is built from the fx data after its HitCount is set, then registered below.
        _dt = new RuneSkillData(_id, null, FunctionType.Damage, DamageType.AttackPercent, 1, 4f, skillPointerDt, _fxData);
        _dt.IgnoreInitCd = true;
        ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);

        ParseSkillTxt.Instance.AddConfig(_id, this);
    }
}
