/*
 * Stores a learned skill's id and whether it is a combined skill. SkillJsonList wraps an array of
 * these, which is the form GetHasLearn reads.
 */
using System;

[Serializable]
public class SkillJson
{
    public bool IsCombineSkill;
    public string SkillId;

    public SkillJson(string skillId, bool isCombineSkill)
    {
        IsCombineSkill = isCombineSkill;
        SkillId = skillId;
    }
}
[Serializable]
public class SkillJsonList
{
    public SkillJson[] array;
}
