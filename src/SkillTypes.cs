/*
 * Declares these namespaces with member-less enums and an empty static class.
 */
namespace IO.Operations
{
    public enum MySkillType
    {
    }

    public enum SkillActiveType
    {
    }
}

namespace SkillTrigger.Lua
{
    internal static class Namespace
    {
    }
}
