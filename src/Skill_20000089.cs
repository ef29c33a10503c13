/*
 * Keeps the skill building inherited from Skill_20000024 and supplies only its own configuration:
 * a Fly pointer with attack range 30 and range 60, a ten-second cooldown and a 999 hit count, all
 * registered with the ParseSkillTxt singleton.
 */
using UnityEngine;

/// <summary>_20000089 创建单位：疾步幽灵</summary>
public class Skill_20000089 : Skill_20000024
{
    public Skill_20000089()
    {
    }


    public override void InitConfig()
    {
        _id = "20000089";
        PointerDt pointerDt = new PointerDt(PointerType.Fly, atkRange: 30,range:60);
        
        RuneFxData fxData = new RuneFxData("", "EvilMage_Skill1_a", "EvilMage_Skill1_1_a", 0f, 0f, "Skill3", "0|0|0") { HitCount = 999 };
        _dt = new RuneSkillData(_id, null, FunctionType.Damage, DamageType.AttackPercent, 1.0f, cdTime: 10, pointerDt, fxData);
        BaseMgrSingleton<SkillTrigger.ParseSkillTxt>.Instance.RuneSkillDic.Add(_id, _dt);
        BaseMgrSingleton<SkillTrigger.ParseSkillTxt>.Instance.AddConfig(_id, this);
    }
}
