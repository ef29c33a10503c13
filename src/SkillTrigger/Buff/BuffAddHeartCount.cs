/*
 * One-shot buff: heals the owner by the buff value, raises max health first if the owner was at
 * full health, broadcasts a RemainHp passive event and then finishes at once.
 */
using UnityEngine;

namespace SkillTrigger.Buff
{
    /// <summary>
    /// 增加生命值上限
    /// </summary>
    public class BuffAddHeartCount : BuffBase
    {
        public static int AddHeartCount = 0;

        public override void StartLogic()
        {
            base.StartLogic();
            // Example with a value of 20: at 100/100, max health becomes 120 and Base_AddBlood
            // gets 20. At 80/100, only Base_AddBlood is called and max health stays 100.
            if (_owner.ppData.playerMaxHealth == _owner.Health)
            {
                _owner.ppData.playerMaxHealth += (int)_buffValue;
                _owner.Base_AddBlood((int)_buffValue, false);
            }
            else
            {
                _owner.Base_AddBlood((int)_buffValue, false);
            }

            _owner.Notify.broadcast(UtilEvent.OnPassive_Mission_Finish, ConditionType.RemainHp, new PassiveItemParam(new string[] { _owner.OwnerID }, _owner.OwnerID, _owner.SelfTrans.position));

            Finish();
        }
    }
}
