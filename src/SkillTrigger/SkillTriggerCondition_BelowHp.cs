/*
 * Condition that passes while the owner set by Init is alive and its health fraction is at or
 * below the given fraction.
 */
namespace SkillTrigger
{
    public class SkillTriggerCondition_BelowHp : SkillTriggerConditionBase
    {
        private float _hpPercent;
        private CharacterBaseCtrl _owner;
        public SkillTriggerCondition_BelowHp(float hpPercent)
        {
            _hpPercent = hpPercent;
        }

        #region Apis
        public override void Init(string[] param)
        {
            
            // param[0] is the player id. CheckCondition dereferences _owner, so Init must run
            // first.
            _owner = RoomDataManager.instance.GetPlayerCtrl(param[0]);
        }

        public override bool CheckCondition()
        {
            // Example: 25 of 100 health gives 0.25, which passes for a threshold of 0.25 but not
            // for 0.2.
            if (!_owner.HasDead&&(((float)_owner.Health/(float)_owner.MaxHealth)<=_hpPercent))
            {
                return true;
            }
            return false;
        }
        #endregion
    }
}
