/*
 * Condition whose check always passes and whose Init and OnUpdate do nothing, so a trigger waiting
 * on it starts on its first update.
 */
namespace SkillTrigger
{
    public class SkillTriggerCondition_InLavaOrGrass : SkillTriggerConditionBase
    {
        public SkillTriggerCondition_InLavaOrGrass()
        {
        }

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
