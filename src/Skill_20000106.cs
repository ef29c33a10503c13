/*
 * Supplies data for a damage skill that takes everything except InitConfig from Skill_20000032. It
 * has no function data, uses a SelfArea pointer and fx data with "Golem_skill1_a" and
 * "Skill2_Cast", with HitCount 999, and is registered under "20000106".
 */
using UnityEngine;
using SkillTrigger;
/// <summary>
///  机关人变身第一步伤害
/// </summary>
public class Skill_20000106 : Skill_20000032
{
    public Skill_20000106()
    {
    }

    public override void InitConfig()
    {
        _id = "20000106";
        PointerDt skillPointerDt = new PointerDt(PointerType.SelfArea, 2, 6);
        RuneFxData _fxData = new RuneFxData("", "Golem_skill1_a", "", 0,0,"Skill2_Cast", "0|0|0",0, 2.5f);
        _fxData.HitCount = 999;
        // Function data is passed as null, matching FunctionType.Damage.
        _dt = new RuneSkillData(_id, null, FunctionType.Damage, DamageType.AttackPercent, 1, 6, skillPointerDt, _fxData);
        _dt.IgnoreInitCd = true;
        ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);

        ParseSkillTxt.Instance.AddConfig(_id, this);
    }
}
