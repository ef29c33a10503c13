/*
 * Supplies data for a damage skill that takes everything except InitConfig from Skill_20000033. It
 * has null function data, a Fly pointer and fx data with "Golem_GoldenHand2" and "GetHit", with
 * HitCount 999. It is registered under "20000107" in RuneSkillDic and through AddConfig.
 */
using UnityEngine;
using SkillTrigger;

//机关人在使用第二步炼金头的时候攻击
/// <summary>
///   机关人在使用第二步炼金头的时候攻击
/// </summary>
public class Skill_20000107 : Skill_20000033
{
    public Skill_20000107()
    {
    }

    public override void InitConfig()
    {
        _id = "20000107";
        PointerDt skillPointerDt = new PointerDt(PointerType.Fly, 15, 999);
        RuneFxData _fxData = new RuneFxData("", "Golem_GoldenHand2", "", 4f,0,"GetHit", "0|0|0",0,1.7f);
        _fxData.HitCount = 999;
        _dt = new RuneSkillData(_id, null, FunctionType.Damage, DamageType.AttackPercent, 1, 1000000000, skillPointerDt, _fxData);
        _dt.IgnoreInitCd = true;
        ParseSkillTxt.Instance.RuneSkillDic.Add(_id, _dt);

        ParseSkillTxt.Instance.AddConfig(_id, this);
    }
}
