/*
 * Grants the owning player the passive skill named by ObjStr while the buff lasts, and removes it
 * in Finish.
 */
using Photon.Pun;
using UnityEngine;


namespace SkillTrigger.Buff
{
    /// <summary>
    /// 增加一个被动技
    /// </summary>
    public class BuffAddPassiveSkill : BuffBase
    {
        public override void StartLogic()
        {
            base.StartLogic();
            // Only the local instance adds the skill, and it always passes false as the second
            // argument.
            if (PhotonNetwork.IsMine)
            {
                (_owner as PlayerCtrl).SkillComponent.AddSkill(_info.ObjStr, false);
            }
        }

        public override void Finish()
        {
            (_owner as PlayerCtrl).SkillComponent.RemoveSkill(_info.ObjStr);
            base.Finish();
        }
    }
}
