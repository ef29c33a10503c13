/*
 * Turns the owner into a sheep while the buff lasts. StartLogic sets a speed change from the buff
 * value, raises two state counters and takes a pooled sheep model. It puts that model under the
 * owner and drives it in place of the owner's animator. Finish lowers the counters, returns the
 * model to the pool and refreshes the owner's state.
 */
using UnityEngine;

namespace SkillTrigger.Buff
{
    public class BuffBecomeSheep : BuffPropertyBase
    {
        /// <summary>
        /// Set in StartLogic and recycled in Finish, so Finish relies on StartLogic having run
        /// first.
        /// </summary>
        private SheepLogic Sheep;

        public override void StartLogic()
        {
            _addition = new BufferAddition();
            _additionOnce = new BufferAddition();
            _addition.PlayerSpeedPer = _buffValue;
            _additionOnce.PlayerSpeedPer = _buffValue;

            // These are counts, not flags, so overlapping sheep buffs stack: two buffs give 2, and
            // the state ends only when both finish.
            _owner.playerStateNum[(int)PlayerStateEnum.SheepFrom]++;
            _owner.playerStateNum[(int)PlayerStateEnum.Sheep]++;
            GameObject sheepObj = GamePool.instance.GetGO("Sheep", true, GamePool.PoolType.Effect);
            Sheep = sheepObj.GetComponent<SheepLogic>();
            Sheep.transform.SetParent(_owner.SelfTrans);
            Sheep.transform.localScale = Vector3.one;
            Sheep.transform.localPosition = new Vector3(0, -1.18f, 0);
            Sheep.transform.SetAsFirstSibling();
            Sheep.transform.rotation = _owner.SelfTrans.rotation;

            // Hides the owner's own model and points characterAni at the sheep's animator, so
            // later animation calls drive the sheep.
            _owner.Animator.gameObject.SetActive(false);
            _owner.characterAni = Sheep.Animator;

            base.StartLogic();
            _owner.Base_RefreshState(false);
        }
        public override void Finish()
        {
            base.Finish();
            // Each counter is only lowered while above zero, so an extra Finish cannot push it
            // negative.
            if (_owner.playerStateNum[(int)PlayerStateEnum.Sheep] > 0)
            {
                _owner.playerStateNum[(int)PlayerStateEnum.Sheep]--;
            }
            if (_owner.playerStateNum[(int)PlayerStateEnum.SheepFrom] > 0)
            {
                _owner.playerStateNum[(int)PlayerStateEnum.SheepFrom]--;
            }
            // The sheep is returned to the pool under its object name rather than destroyed.
            GamePool.instance.RecycleGO(Sheep.name, Sheep.transform);
            _owner.Base_RefreshState(false);
        }
    }
}
