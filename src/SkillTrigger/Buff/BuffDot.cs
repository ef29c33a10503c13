using System.Collections.Generic;
using UnityEngine;

namespace SkillTrigger.Buff
{
    /// <summary>
    /// 持续伤害
    /// </summary>
    public class BuffDot : BuffBase
    {
        public override void StartLogic()
        {
            if (_atker == _owner) { Finish(); return; }
            _curSuperpositionCount = 1;
            RefreshTime();
            if (!string.IsNullOrEmpty(Info.FxName))
            {
                if (Info.FxName.Contains("109053_1"))
                {
                    FxInit();
                }
                else
                {
                    if (!CheckFxExist())
                    {
                        FxInit();
                    }
                }
            }
        }

        private bool CheckFxExist()
        {
            var fxLength = _owner.TranSurroundFxStay.childCount;
            for (int i = 0; i < fxLength; i++)
            {
                if (_owner.TranSurroundFxStay.GetChild(i).name.Equals("Effect_" + Info.FxName))
                {
                    return true;
                }
            }
            return false;
        }

        protected override void FxInit()
        {
            _fx = GamePool.instance.GetGO(Info.FxName, true, GamePool.PoolType.Effect);
            if (_fx != null)
            {
                if (_fx.name.Contains("109053_1"))
                { 
                    _fx.transform.SetParent(_owner.modelEntity.Transform_HpBar);
                } 
                else
                {
                    _fx.transform.SetParent(_owner.TranSurroundFxStay);
                }

                _fx.transform.localScale = Vector3.one;

                if (_info.AddOffset)
                {
                    _fx.transform.position = _owner.TranSurroundFxStay.TransformPoint(_owner.ppData.BuffOffset);
                }
                else
                {
                    if (_fx.name.Contains("109053_1"))
                    {
                        _fx.transform.localPosition = Vector3.up * 2;
                    }
                    else
                    {
                        _fx.transform.localPosition = Vector3.zero;
                    }
                    
                }
                _fx.transform.rotation = _owner.TranFx.rotation;
            }
        }

        public override void IntervalTrigger()
        {
            base.IntervalTrigger();
#if UNITY_EDITOR
            if (_fx == null && !string.IsNullOrEmpty(Info.FxName) )
            {
                if (!Info.FxName.Contains("109053_1") && CheckFxExist() == false)
                {
                    FxInit();
                }
            }
#else
            if (_fx == null && !string.IsNullOrEmpty(Info.FxName) && (!Info.FxName.Contains("109053_1")) && CheckFxExist() == false)
                {
                    FxInit();
                }
#endif

            _owner.OnDamage(Mathf.CeilToInt(FightTools.GetDamage(_info.damageType, _atker, _owner, _buffValue)), _info.shoterID, new List<SkillEffect>(), 0, null, 0f);
        }
    }

    public class BuffDot_SSS : BuffDot
    {
        protected override void FxInit()
        {
            _fx = GamePool.instance.GetGO(Info.FxName, true, GamePool.PoolType.Effect);
            if (_fx != null)
            {
                _fx.transform.SetParent(_owner.modelEntity.FxPoint_109053);
                _fx.transform.localScale = Vector3.one;
                _fx.transform.localPosition = Vector3.zero;
                _fx.transform.localRotation = Quaternion.identity;
            }
        }
    }
}
