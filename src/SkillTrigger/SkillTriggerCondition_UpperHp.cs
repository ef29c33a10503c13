/*
 * Passes when the player named by the first Init parameter is alive and has a health fraction at
 * or above the threshold.
 */
using UnityEngine;

namespace SkillTrigger
{
    public class SkillTriggerCondition_UpperHp : SkillTriggerConditionBase
    {
        float _hpPercent;

        CharacterBaseCtrl _owner;
        
        public SkillTriggerCondition_UpperHp(float hpPercent)
        {
            _hpPercent = hpPercent;
        }

        public override void Init(string[] param)
        {
            // Init must run before CheckCondition, which reads _owner.
            _owner = RoomDataManager.instance.GetPlayerCtrl(param[0]);
        }

        public override bool CheckCondition()
        {
            if (_owner.HasDead)
            {
                return false;
            }
            else
            {						
                // Example: a threshold of 0.5 passes at 50/100 but not at 49/100.
                if(((float)_owner.Health * 1f) / ((float)_owner.MaxHealth * 1f) >= _hpPercent)
                {
                    return true;
                }
            }			
					
            return false;
        }
    }
}
