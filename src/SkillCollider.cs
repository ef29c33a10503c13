/*
 * Filters trigger contacts from an effect's collider and turns each accepted hit into a
 * SKILLTRIGGER_ACTION broadcast on the owning sub-skill's Notify. Init must run first, because
 * both trigger callbacks do nothing until it stores the sub-skill and its ColliderInfo.
 * OnTriggerEnter and OnTriggerStay each pass a contact on only when the configured TriggerType
 * allows that phase. Hit then checks the layer, whether the target is valid, and the per-target
 * interval kept by the sub-skill.
 */
using EventT;
using UnityEngine;

namespace SkillCollider
{
    /// <summary>
    /// 技能碰撞的设置：释放者、触发方式、可命中的层、目标类型、同一目标的命中间隔
    /// </summary>
    public class ColliderInfo
    {
        public CharacterBaseCtrl Ctrl;
        public OnTriggerType TriggerType;
        public int[] HitLayers;
        public SkillTargetEnum TargetType;
        /// <summary>
        /// Seconds handed to SubSkillBase.CheckHistory for each contact; the interval itself is
        /// tracked by that method.
        /// </summary>
        public float CheckInterval;

        public ColliderInfo(CharacterBaseCtrl ctrl, OnTriggerType triggerType, int[] hitLayers, SkillTargetEnum targetType, float checkInterval)
        {
            Ctrl = ctrl;
            TriggerType = triggerType;
            HitLayers = hitLayers;
            TargetType = targetType;
            CheckInterval = checkInterval;
        }
    }

    /// <summary>
    /// 特效上的碰撞：碰到可命中的角色时在子技能的 Notify 上发 SKILLTRIGGER_ACTION
    /// </summary>
    public class SkillCollider : MonoBehaviour
    {
        /// <summary>
        /// 特效的根节点（动画在它上面）
        /// </summary>
        public GameObject Root;
        public Vector3 HitPlayerPos;

        private SubSkillBase _subSkill;
        private ColliderInfo _info;

        public void Init(SubSkillBase subSkill, ColliderInfo info)
        {
            _subSkill = subSkill;
            _info = info;
            // Without an assigned Root, the collider's own object is used as the effect root.
            if (Root == null)
            {
                Root = gameObject;
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            // EnterAndStay passes both this check and the one in OnTriggerStay, so such a collider
            // reports on entry and on every stay frame, and CheckHistory throttles the repeats.
            if (_info != null && _info.TriggerType != OnTriggerType.Stay)
            {
                Hit(other, OnTriggerType.Enter);
            }
        }

        private void OnTriggerStay(Collider other)
        {
            if (_info != null && _info.TriggerType != OnTriggerType.Enter)
            {
                Hit(other, OnTriggerType.Stay);
            }
        }

        /// <summary>
        /// 同一目标在 CheckInterval 秒内只命中一次
        /// </summary>
        private void Hit(Collider other, OnTriggerType type)
        {
            // Unity still sends trigger messages to a disabled MonoBehaviour, so enabled is
            // checked here. The other object's layer must be listed in HitLayers; for example,
            // HitLayers {12, 19, 20} rejects an object on layer 10.
            if (!enabled || System.Array.IndexOf(_info.HitLayers, other.gameObject.layer) < 0)
            {
                return;
            }
            CharacterBaseCtrl target = other.GetComponent<CharacterBaseCtrl>();
            if (target == null || target.HasDead || !RoomDataManager.instance.IsTarget(_info.Ctrl, target, _info.TargetType))
            {
                return;
            }
            // The interval check comes last, so CheckHistory is consulted only for colliders that
            // already passed the layer, life and target-type filters.
            if (!_subSkill.CheckHistory(other, _info.CheckInterval))
            {
                return;
            }
            // Set before the broadcast so that listeners reacting to SKILLTRIGGER_ACTION can read
            // the character that was just hit.
            _subSkill.LastHitPlayer = target;
            _subSkill.Notify.broadcast(EventID.SKILLTRIGGER_ACTION, other, other.transform.position, type);
            // 命中时按技能的设置震屏（只震本机主角的屏幕）
            if (_info.Ctrl == PlayerCtrl.LocalPlayerInstance)
            {
                GameCamera.instance.AtkShake(_subSkill.MainSkillId, GameCamera.SkillShakeType.Hit);
            }
        }
    }
}

/// <summary>
/// 冲刺特效：释放者还在冲刺时继续
/// </summary>
public class SkillCollider_Sprint : MonoBehaviour
{
    /// <summary>
    /// Returns its argument unchanged, so the effect continues exactly while the caller reports
    /// sprinting.
    /// </summary>
    public bool OnUpdate(bool sprinting)
    {
        return sprinting;
    }
}
