/*
 * Condition that passes when the player with the id from Init exists and lies within the range of
 * the living local player.
 */
using UnityEngine;

namespace SkillTrigger
{
    public class SkillTriggerCondition_SomeoneDeadInRange : SkillTriggerConditionBase
    {
        private float _range;
        private string _deadId="";
        public SkillTriggerCondition_SomeoneDeadInRange(float range)
        {
            _range = range;
        }

        #region Apis
        public override void Init(string[] param)
        {
            _deadId = param[0];
        }

        public override bool CheckCondition()
        {
            CharacterBaseCtrl ctrl = RoomDataManager.instance.GetPlayerCtrl(_deadId);
            if (ctrl != null && !(PlayerCtrl.LocalPlayerInstance.HasDead))
            {
                // Compares squared distances to skip a square root. Range 3 passes below a squared
                // distance of 9, so a player exactly 3 away fails.
                if (Vector3.SqrMagnitude(ctrl.transform.position-PlayerCtrl.LocalPlayerInstance.transform.position)<Mathf.Pow(_range,2))
                {
                    Debug.LogError("范围内有玩家死亡");
                    return true;
                }
            }
            return false;
        }
        #endregion
 
    }
}
