/*
 * Condition that passes only while the owner from Init is alive and its health equals the fixed
 * value exactly.
 */
namespace SkillTrigger
{
    public class SkillTriggerCondition_EqualFixedHp : SkillTriggerConditionBase
    {
        private int _fixedRemainHp;
        private CharacterBaseCtrl _owner;
        public SkillTriggerCondition_EqualFixedHp( int fixedRemainHp)
        {
            _fixedRemainHp = fixedRemainHp;
        }

        #region Apis
        public override void Init(string[] param)
        {
            _owner = RoomDataManager.instance.GetPlayerCtrl(param[0]);
        }

        public override bool CheckCondition()
        {
            // The match must be exact: with a target of 50, health that drops from 60 to 40 in one
            // hit never passes.
            if (!_owner.HasDead && _owner.Health == _fixedRemainHp)
            {
                return true;
            }
            return false;
        }
        #endregion
    }
}
