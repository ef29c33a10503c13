public class EquipEffectTrigger {}
public class GameEventData {}
public class GhostTrail {}
public class GraphicRaycaster {}
public class SkillCollider_AnimationCurve {}
public class SkillCollider_Fist {}
public class SkillTrigger_ActiveSelf : SkillTrigger.SkillTriggerBase { protected bool _active; protected int _layer; public SkillTrigger_ActiveSelf(int index, SubSkillBase s, SkillTrigger.SkillTriggerConditionBase c, bool isVisible, int layer, bool isReverse = false) : base(index, s, c) {} }
public class SkillTrigger_AddBuff : SkillTrigger.SkillTriggerBase { public SkillTrigger_AddBuff(params object[] a) : base(0, null, null) {} }
public class SkillTrigger_AddBuffInTime : SkillTrigger.SkillTriggerBase { public SkillTrigger_AddBuffInTime(params object[] a) : base(0, null, null) {} }
public class SkillTrigger_Aim : SkillTrigger.SkillTriggerBase { public SkillTrigger_Aim(params object[] a) : base(0, null, null) {} }
public class SkillTrigger_AimAll : SkillTrigger.SkillTriggerBase { public SkillTrigger_AimAll(params object[] a) : base(0, null, null) {} }
public class SkillTrigger_AimTarget : SkillTrigger.SkillTriggerBase { public SkillTrigger_AimTarget(params object[] a) : base(0, null, null) {} }
public class SkillTrigger_AttackAround : SkillTrigger.SkillTriggerBase { public SkillTrigger_AttackAround(params object[] a) : base(0, null, null) {} }
public class SkillTrigger_AttackMoveHolding : SkillTrigger.SkillTriggerBase { public SkillTrigger_AttackMoveHolding(params object[] a) : base(0, null, null) {} }
public class SkillTrigger_BigSwordRotation : SkillTrigger.SkillTriggerBase { public SkillTrigger_BigSwordRotation(params object[] a) : base(0, null, null) {} }
public class SkillTrigger_FxConnectTarget : SkillTrigger.SkillTriggerBase { public SkillTrigger_FxConnectTarget(params object[] a) : base(0, null, null) {} }
public class SkillTrigger_PlayCastFx : SkillTrigger.SkillTriggerBase { public SkillTrigger_PlayCastFx(params object[] a) : base(0, null, null) {} }
public class SkillTrigger_PlayFx : SkillTrigger.SkillTriggerBase { public SkillTrigger_PlayFx(params object[] a) : base(0, null, null) {} }
public class SkillTrigger_PlayFxAtAimPos : SkillTrigger.SkillTriggerBase { public SkillTrigger_PlayFxAtAimPos(params object[] a) : base(0, null, null) {} }
public class SkillTrigger_PlayFxAtAtkPos : SkillTrigger.SkillTriggerBase { public SkillTrigger_PlayFxAtAtkPos(params object[] a) : base(0, null, null) {} }
public class SkillTrigger_PlayFxAtInitPos : SkillTrigger.SkillTriggerBase { public SkillTrigger_PlayFxAtInitPos(params object[] a) : base(0, null, null) {} }
public class SkillTrigger_PlayFxAtTargetIdPos : SkillTrigger.SkillTriggerBase { public SkillTrigger_PlayFxAtTargetIdPos(params object[] a) : base(0, null, null) {} }
public class SkillTrigger_PlayFxAtTargetPos : SkillTrigger.SkillTriggerBase { public SkillTrigger_PlayFxAtTargetPos(params object[] a) : base(0, null, null) {} }
public class SkillTrigger_PlayFxByScreenPos : SkillTrigger.SkillTriggerBase { public SkillTrigger_PlayFxByScreenPos(params object[] a) : base(0, null, null) {} }
public class SkillTrigger_PlayFxBySearchType : SkillTrigger.SkillTriggerBase { public SkillTrigger_PlayFxBySearchType(params object[] a) : base(0, null, null) {} }
public class SkillTrigger_PlayFxInSelfRotation : SkillTrigger.SkillTriggerBase { public SkillTrigger_PlayFxInSelfRotation(params object[] a) : base(0, null, null) {} }
public class SkillTrigger_PlayFxWarning : SkillTrigger.SkillTriggerBase { public SkillTrigger_PlayFxWarning(params object[] a) : base(0, null, null) {} }
public class SkillTrigger_PlaySound : SkillTrigger.SkillTriggerBase { public SkillTrigger_PlaySound(params object[] a) : base(0, null, null) {} }
public class SkillTrigger_SuckBlood : SkillTrigger.SkillTriggerBase { public SkillTrigger_SuckBlood(params object[] a) : base(0, null, null) {} }
public class SkillTrigger_Summon : SkillTrigger.SkillTriggerBase { public SkillTrigger_Summon(params object[] a) : base(0, null, null) {} }
public class SkillTrigger_Summon4Boss : SkillTrigger.SkillTriggerBase { public SkillTrigger_Summon4Boss(params object[] a) : base(0, null, null) {} }
public class SkillTrigger_SummonMonster : SkillTrigger.SkillTriggerBase { public SkillTrigger_SummonMonster(params object[] a) : base(0, null, null) {} }
public class SkillTrigger_UseSkill : SkillTrigger.SkillTriggerBase { public SkillTrigger_UseSkill(params object[] a) : base(0, null, null) {} }
