/*
 * Condition that stores a player id in Init and looks the player up on each check. It passes while
 * that player's health is exactly zero.
 */
using UnityEngine;

namespace SkillTrigger
{
    public class SkillTriggerCondition_KillPlayer : SkillTriggerConditionBase
    {
        private string _playerId = "";
        #region Apis
        public override void Init(string[] param)
        {
            _playerId = param[0];
        }

        public override bool CheckCondition()
        {
            CharacterBaseCtrl ctrl = RoomDataManager.instance.GetPlayerCtrl(_playerId);
            // A null lookup makes the check fail instead of throwing.
            if (ctrl != null && ctrl.Health == 0)
            {
                return true;
            }
            return false;
        }
        #endregion

    }
}
