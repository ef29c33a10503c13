/*
 * Supplies data for a skill that takes everything except InitConfig from Skill_20000077. It has an
 * empty BuffRuneData, a SelfArea pointer and fx data "109059_3_a" with "Skill1", with HitCount
 * 999, registered under "20000114".
 */
using UnityEngine;
using SkillTrigger;
/// <summary>
///  白金，铂士第一个技能 黑色有毒的泡泡
/// </summary>
public class Skill_20000114 : Skill_20000077
{
    public Skill_20000114()
    {
    }

    public override void InitConfig()
    {
        _id = "20000114";
        BuffRuneData funcData = new BuffRuneData();
        PointerDt skillPointerDt = new PointerDt(PointerType.SelfArea, 8,30);
        RuneFxData _fxData = new RuneFxData("", "109059_3_a", "", 0,0, "Skill1", "0|0|0",0, 3);
        _fxData.HitCount = 999;
        // The function type is Function, while the attack uses DamageType.AttackPercent.
        _dt = new RuneSkillData(_id, funcData, FunctionType.Function, DamageType.AttackPercent, 1, 4, skillPointerDt, _fxData);
        _dt.IgnoreInitCd = true;
        ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);

        ParseSkillTxt.Instance.AddConfig(_id, this);
    }
}
