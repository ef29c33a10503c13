/*
 * Supplies data for a skill that takes everything except InitConfig from Skill_20000074. It has an
 * empty BuffRuneData, a SelfArea pointer and fx data "109058_3_a" with "Skill1", with HitCount
 * 999. It is registered under "20000111" in RuneSkillDic and through AddConfig.
 */
using UnityEngine;
using SkillTrigger;
/// <summary>
/// 霜冰魔女第一步大冰环
/// </summary>
public class Skill_20000111 : Skill_20000074
{
    public Skill_20000111()
    {
    }

    public override void InitConfig()
    {
        _id = "20000111";
        BuffRuneData funcData = new BuffRuneData();
        PointerDt skillPointerDt = new PointerDt(PointerType.SelfArea, 8,8);
        RuneFxData _fxData = new RuneFxData("", "109058_3_a", "", 1,0, "Skill1", "0|0|0",0, 1f);
        _fxData.HitCount = 999;
        // Typed as Function while funcData carries no buff set in this method.
        _dt = new RuneSkillData(_id, funcData, FunctionType.Function, DamageType.AttackPercent, 1, 6, skillPointerDt, _fxData);
        _dt.IgnoreInitCd = true;
        ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);

        ParseSkillTxt.Instance.AddConfig(_id, this);
    }
}
