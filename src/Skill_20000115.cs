/*
 * Supplies data for a skill that takes everything except InitConfig from Skill_20000078. It has an
 * empty BuffRuneData, a Fly pointer and fx data "109059_1_a" with "Skill3", with HitCount 999,
 * registered under "20000115".
 */
using UnityEngine;
using SkillTrigger;
/// <summary>
/// 紫色飞星星
/// </summary>
public class Skill_20000115 : Skill_20000078
{
    public Skill_20000115()
    {
    }

    public override void InitConfig()
    {
        _id = "20000115";
        BuffRuneData funcData = new BuffRuneData();
        PointerDt skillPointerDt = new PointerDt(PointerType.Fly, 20,40);
        RuneFxData _fxData = new RuneFxData("", "109059_1_a", "", 0,0, "Skill3", "0|0|0",0, 1f);
        _fxData.HitCount = 999;
        _dt = new RuneSkillData(_id, funcData, FunctionType.Function, DamageType.AttackPercent, 1, 12, skillPointerDt, _fxData);
        _dt.IgnoreInitCd = true;
        // Registration uses the same _id as the key for both RuneSkillDic and AddConfig.
        ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);

        ParseSkillTxt.Instance.AddConfig(_id, this);
    }
}
