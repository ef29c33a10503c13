/*
 * Grants the owning player the active skill named by ObjStr for as long as the buff lasts, and
 * removes it again in Finish.
 */
using Photon.Pun;
using UnityEngine;


namespace SkillTrigger.Buff
{
    /// <summary>
    /// 增加一个主动技
    /// </summary>
    public class BuffAddActiveSkill : BuffBase
    {
        public override void StartLogic()
        {
            base.StartLogic();
            // The skill is added only where PhotonNetwork.IsMine is true; an effectValue of 1
            // passes true to AddSkill, and any other value passes false.
            if (PhotonNetwork.IsMine)
            {
                (_owner as PlayerCtrl).SkillComponent.AddSkill(_info.ObjStr, _info.effectValue == 1? true : false);
            }
        }

        public override void Finish()
        {
            (_owner as PlayerCtrl).SkillComponent.RemoveSkill(_info.ObjStr);     
            base.Finish();
        }
    }
}
