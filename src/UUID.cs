/// <summary>
/// 触发器编号：拥有者、子技能、序号，加一个递增号保证唯一
/// </summary>
public static class UUID
{
    private static long _next;

    public static string RandomID(string ownerId, string subSkillId, int index)
    {
        _next++;
        // The static counter keeps IDs unique even for the same owner, sub-skill and index.
        return ownerId + "_" + subSkillId + "_" + index + "_" + _next;
    }
}
