/*
 * Swaps the owner's model for a pooled chicken, shuts down the skill in use and halves attack.
 * Finish shows the model again, returns the chicken to the pool, refreshes state and restores the
 * saved attack.
 */
using UnityEngine;


namespace SkillTrigger.Buff
{
    /// <summary>
    /// 变成小鸡
    /// </summary>
    public class BuffBecomeChicken : BuffBase
    {
        private Vector3 _movePos;
        GameObject chicken;
        private int _attack;

        public override void StartLogic()
        {
            chicken = GamePool.instance.GetGO("109049_chicken", true, GamePool.PoolType.Model);
            chicken.transform.SetParent(_owner.SelfTrans);
            // Divides by the owner's x scale so the chicken's world size stays 0.56. An owner
            // scale of 2 gives a local scale of 0.28.
            chicken.transform.localScale = Vector3.one * 1f / _owner.transform.localScale.x * 0.56f;
            chicken.transform.localPosition = new Vector3(0, 0, 0);
            chicken.transform.localRotation = Quaternion.identity;

            //手动关闭技能
            SkillEntityBase skillBase = _owner.SkillComponent.GetSkillItemBySkillId(_owner.SkillComponent.CurUseSkillId);
            // Only a skill that is found and has a SkillMain is shut down; otherwise this step is
            // skipped.
            if (skillBase != null && skillBase.SkillMain != null)
            {
                skillBase.SkillMain.ShutDown();
            }

            _owner.modelEntity.gameObject.SetActive(false);

            base.StartLogic();
            // Attack is saved before halving so Finish can restore the exact value; for example,
            // 30 becomes 15.
            _attack = _owner.ppData.Attack;
            _owner.ppData.Attack = Mathf.RoundToInt(_owner.ppData.Attack * 0.5f);
        }

        public override void Finish()
        {
            base.Finish();
            _owner.modelEntity.gameObject.SetActive(true);
            GamePool.instance.RecycleGO(chicken.name, chicken.transform);
            _owner.Base_RefreshState(false);
            _owner.ppData.Attack = _attack;
        }
    }
}
