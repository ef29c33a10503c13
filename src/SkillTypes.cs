namespace IO.Operations
{
    public enum MySkillType
    {
    }

    public enum SkillActiveType
    {
    }
}
