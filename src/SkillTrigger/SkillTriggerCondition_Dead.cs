/*
 * Condition that passes on every check, so a waiting trigger built with it starts on its first
 * update.
 */
namespace SkillTrigger
{
    public class SkillTriggerCondition_Dead : SkillTriggerConditionBase
    {
        #region Apis
        public override void Init(string[] param)
        {
        }

        public override bool CheckCondition()
        {
                return true;
        }

        public override void OnUpdate()
        {
        }
        #endregion

    }
}
