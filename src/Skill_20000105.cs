/*
 * Supplies the data for a skill that takes everything except InitConfig from Skill_20000031. It
 * uses an empty BuffRuneData, a SelfArea pointer and fx data with "Golem_skill2_a" and "Skill1",
 * with HitCount set to 999, registered under "20000105".
 */
using SkillTrigger;
using UnityEngine;
/// <summary>
///  机关人变身第一步
/// </summary>
public class Skill_20000105 : Skill_20000031
{
    public Skill_20000105()
    {
    }

    public override void InitConfig()
    {
        _id = "20000105";
        BuffRuneData funcData = new BuffRuneData();
        PointerDt skillPointerDt = new PointerDt(PointerType.SelfArea, 8, 3);
        RuneFxData _fxData = new RuneFxData("", "Golem_skill2_a", "", 1,0, "Skill1", "0|0|0",0, 2.55f);
        // HitCount is set on the fx data before it is passed into RuneSkillData.
        _fxData.HitCount = 999;
        _dt = new RuneSkillData(_id, funcData, FunctionType.Function, DamageType.AttackPercent, 1, 6, skillPointerDt, _fxData);
        _dt.IgnoreInitCd = true;
        ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);

        ParseSkillTxt.Instance.AddConfig(_id, this);
    }
}
