/// <summary>
/// 技能道具表
/// </summary>
public class RefSkillList : BaseRefDataSingleton<RefSkillList, RefSkill>
{
    /// <summary>
    /// Asset name the base singleton uses for this table's rows.
    /// </summary>
    protected override string AssetPath
    {
        get { return "Skill"; }
    }
}
