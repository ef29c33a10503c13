/*
 * Common lifecycle for buffs on a character. Init binds the owner, caster, id and config once.
 * StartLogic sets one stack, the end time and the effect. UpdateLogic is ticked to fire interval
 * triggers and to end timed buffs. Finish recycles the effect, marks the buff over and removes it
 * from the owner's BuffManager. Subclasses override StartLogic, RefreshSuperposition,
 * IntervalTrigger and Finish. A value of -1 for effectInterval or effectTime turns off the
 * interval or the timeout.
 */
using UnityEngine;

/// <summary>
/// Buff
/// </summary>
namespace SkillTrigger.Buff
{
    /// <summary>
    /// Buff
    /// </summary>
    public class BuffBase
    {
        protected string _id;
        protected bool _hasInit;
        protected bool _isOver;
        /// <summary>
        /// The caster, looked up in Init from the config's shoterID. Damage buffs pass it to
        /// FightTools.GetDamage.
        /// </summary>
        protected CharacterBaseCtrl _atker;
        protected CharacterBaseCtrl _owner;
        protected GameObject _fx;
        /// <summary>
        /// Absolute Time.time at which the buff expires; RefreshTime resets it.
        /// </summary>
        protected float _endTime;
        /// <summary>
        /// Seconds accumulated toward the next IntervalTrigger, including the leftover carried from
        /// earlier ticks.
        /// </summary>
        protected float _intervalTime;
        protected int _curSuperpositionCount;
        /// <summary>
        /// Starts as effectValue. The base RefreshSuperposition scales it by the stack count.
        /// </summary>
        protected float _buffValue;
        protected SkillEffect _info;

        #region Awake
        //只读
        public string Id
        {
            get
            {
                return _id;
            }
        }

        /// <summary>
        /// 当前叠加层数
        /// </summary>
        public int CurSuperpositionCount
        {
            get
            {
                return _curSuperpositionCount;
            }
        }

        /// <summary>
        /// 忽略叠加层数
        /// 如果同为一个人施放的 则时间到了再刷新
        /// </summary>
        public virtual bool IgnoreSuperposition
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Buff配置
        /// </summary>
        public SkillEffect Info
        {
            get
            {
                return _info;
            }
        }

        #endregion Awake

        /// <summary>
        /// Init
        /// </summary>
        public void Init(CharacterBaseCtrl ctrl, string id, SkillEffect info)
        {
            // Any Init call after the first is ignored, so the owner, id and config stay as first
            // set.
            if (_hasInit)
            {
                return;
            }

            _atker = RoomDataManager.instance.GetPlayerCtrl(info.shoterID);

            _owner = ctrl;
            _id = id;
            _info = info;
            _hasInit = true;

            _buffValue = _info.effectValue;
            _fxBaseScale = 1F;
        }

        /// <summary>
        /// StartLogic
        /// </summary>
        public virtual void StartLogic()
        {
            // Every start resets the stack count to one, even if StartLogic runs again.
            _curSuperpositionCount = 1;
            
            RefreshTime();

            FxInit();
        }

        /// <summary>
        /// UpdateLogic
        /// </summary>
        public void UpdateLogic()
        {
            if (_isOver)
            {
                return;
            }

            // Subtracting the interval keeps the remainder. With an interval of 1 and 1.2 seconds
            // accumulated, the trigger fires once and 0.2 seconds carry over. The trigger fires at
            // most once per frame, so a long frame leaves the excess for later frames.
            _intervalTime += Time.deltaTime;
            if (Info.effectInterval != -1 && _intervalTime >= Info.effectInterval)
            {
                _intervalTime -= Info.effectInterval;
                IntervalTrigger();
            }

            // With an effectTime of -1 the buff never times out. Otherwise Finish runs on the
            // first tick at or past _endTime.
            if (_info.effectTime != -1 && Time.time >= _endTime)
            {
                Finish();
            }
        }

        /// <summary>
        /// 默认特效
        /// </summary>
        protected virtual void FxInit()
        {
            // The effect comes from the pool by FxName. If the pool returns null, no effect is
            // placed.
            _fx = GamePool.instance.GetGO(Info.FxName, true, GamePool.PoolType.Effect);
            if (_fx != null)
            {
                switch(_info.BipType)
                {
                    case BodyBips.BodyEffectRoot:
                        _fx.transform.SetParent(_owner.TranFx);
                        // Keeps the owner's horizontal position but takes the height of the anchor
                        // it is parented to.
                        _fx.transform.position = new Vector3(_owner.transform.position.x, _owner.TranFx.position.y, _owner.transform.position.z); 
                        break;
                    case BodyBips.BodySurroundRoot:
                        _fx.transform.SetParent(_owner.TranSurroundFxStay);
                        _fx.transform.position = new Vector3(_owner.transform.position.x, _owner.TranSurroundFxStay.position.y, _owner.transform.position.z); 
                        break;
                    case BodyBips.Foot:
                        _fx.transform.SetParent(_owner.TranSurroundFxStay);
                        // Foot effects sit at a fixed world height of 0.2 under the surround
                        // anchor.
                        _fx.transform.position = new Vector3(_owner.transform.position.x, 0.2f, _owner.transform.position.z);
                        break;
                    default:
                        _fx.transform.SetParent(_owner.TranFx);
                        _fx.transform.position = new Vector3(_owner.transform.position.x, _owner.TranFx.position.y, _owner.transform.position.z); 
                        break;
                }
              
                _fx.transform.localScale = Vector3.one;
                _fx.transform.localRotation = Quaternion.identity;
            }
        }

        protected virtual void FxOver()
        {
            if (_fx != null)
            {
                FxDuration fxDuration = _fx.GetComponent<FxDuration>();
                // Effects with a positive FxDuration.DestroyTime are left to end on their own; all
                // others go back to the pool now.
                if (fxDuration == null || fxDuration.DestroyTime <= 0)
                {
                    GamePool.instance.RecycleGO(_fx.name, _fx.transform);
                }
            }
        }

        protected float _fxBaseScale = 1f;

        /// <summary>
        /// RefreshSuperposition
        /// </summary>
        public virtual void RefreshSuperposition()
        {
            // Example: effectValue 5 with a SuperpositionMax of 3 gives 10 at stack 2 and 15 at
            // stack 3. Later refreshes only extend the time.
            if (_curSuperpositionCount < Info.SuperpositionMax)
            {
                _curSuperpositionCount++;
                _buffValue = _info.effectValue * _curSuperpositionCount;
            }
            RefreshTime();
        }

        /// <summary>
        /// RefreshTime
        /// </summary>
        protected void RefreshTime()
        {
            // The duration counts from now, so a refresh restarts the full duration instead of
            // adding to the time left.
            _endTime = Time.time + Info.effectTime;
        }

        /// <summary>
        /// 每多少秒起一次作用的Buff起作用
        /// </summary>
        public virtual void IntervalTrigger()
        {
        }

        /// <summary>
        /// 被打断
        /// </summary>
        public virtual void Interrupt()
        {
            // An interrupt ends the buff the same way as expiry.
            Finish();
        }

        /// <summary>
        /// Finish
        /// </summary>
        public virtual void Finish()
        {
            FxOver();
            // Set before RemoveBuff so any later UpdateLogic call returns at once.
            _isOver = true;
            _owner.BuffManager.RemoveBuff(this);
        }
    }
}
