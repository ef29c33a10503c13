/*
 * Condition that holds a range and an attacker looked up by id in Init. CheckCondition reports
 * false whatever their values, so a trigger waiting on it stays waiting.
 */
namespace SkillTrigger
{
    /// <summary>
    /// 目标是敌人且在范围内
    /// </summary>
    public class SkillTriggerCondition_EnemyRange : SkillTriggerConditionBase
    {
        private CharacterBaseCtrl _atker;
        private float _range;

        public SkillTriggerCondition_EnemyRange(float range)
        {
            _range = range;
        }

        #region Api
        public override void Init(string[] param)
        {
            // param[0] is the attacker's player id.
            _atker = RoomDataManager.instance.GetPlayerCtrl(param[0]);
        }
        public override bool CheckCondition()
        {
            return false;
        }
        #endregion
 
    }
}
