using System.Collections.Generic;
using EventT;
using SkillTrigger;
using UnityEngine;

/// <summary>
/// 角色的私有数据：怪物 id、攻击、血量、半径、队伍
/// </summary>
public class PlayerPrivateData
{
    /// <summary>
    /// 主角的基础血量
    /// </summary>
    public static int BaseHealth = 100;

    public int MonsterId;
    public int TeamID;
    public float Attack;
    public int playerMaxHealth;
    public float MoveSpeed;
    public float ModelRadius;
    public float BaseRadius;
    public float ExpPercent;
    public int PlayerScore;
    public bool isRobot;
    public Vector3 BuffOffset;
    public CharacterBaseCtrl BaseCtrl;
}

/// <summary>
/// 角色：血量、伤害、死亡、buff、技能和事件
/// </summary>
public class CharacterBaseCtrl : MonoBehaviour
{
    /// <summary>
    /// 目标变化事件
    /// </summary>
    public const ushort TargetChange = 113;

    public string OwnerID;
    public PlayerPrivateData ppData;
    public CharacterType characterType;
    public ModelEntity modelEntity;
    public bool HasDead;
    public int MaxHealth;
    public Collider CtrlController;
    /// <summary>
    /// 状态计数：大于 0 表示处于该状态
    /// </summary>
    public int[] playerStateNum = new int[32];
    public Vector3 MoveForward = Vector3.forward;
    public Quaternion MoveRotation = Quaternion.identity;
    public bool LockRotateWhenMove;
    /// <summary>
    /// 技能定住移动时为 true（SkillTrigger_AttackMoveHolding）
    /// </summary>
    public bool MoveHolding;
    public bool IsGround = true;
    public float moveSpeedDefault;

    protected EventNotifyBase<ushort> _notify = new EventNotifyBase<ushort>();
    protected int health;
    protected TotalAddition _totalAddition = new TotalAddition();
    protected BuffManager _buffManager;
    protected SkillComponent_Normal _skillComponent;
    protected MoveComponent _moveComponent;
    private Animator _characterAni;

    public EventNotifyBase<ushort> Notify
    {
        get { return _notify; }
    }

    public int Health
    {
        get { return health; }
    }

    public int SideID
    {
        get { return ppData.TeamID; }
    }

    public Transform SelfTrans
    {
        get { return transform; }
    }

    /// <summary>
    /// 身体特效挂点
    /// </summary>
    public Transform TranFx
    {
        get { return modelEntity != null ? modelEntity.Transform_FXParent : transform; }
    }

    /// <summary>
    /// 环绕特效挂点
    /// </summary>
    public Transform TranSurroundFxStay
    {
        get { return transform; }
    }

    public Transform TranBone
    {
        get { return TranFx; }
    }

    public TotalAddition TotalAddition
    {
        get { return _totalAddition; }
    }

    public BuffManager BuffManager
    {
        get { return _buffManager; }
    }

    public SkillComponent_Normal SkillComponent
    {
        get { return _skillComponent; }
    }

    public MoveComponent MoveComponent
    {
        get { return _moveComponent; }
    }

    /// <summary>
    /// 当前播放动作的 Animator（变羊时换成羊的）
    /// </summary>
    public Animator characterAni
    {
        get { return _characterAni != null ? _characterAni : (modelEntity != null ? modelEntity.Animator : null); }
        set { _characterAni = value; }
    }

    public Animator Animator
    {
        get { return characterAni; }
    }

    /// <summary>
    /// 移动速度，加上加成
    /// </summary>
    public float MoveSpeed
    {
        get { return moveSpeedDefault * (1 + _totalAddition.Add.PlayerSpeedPer); }
    }

    /// <summary>
    /// 攻击力，加上加成
    /// </summary>
    public float Attack
    {
        get { return ppData.Attack * (1 + _totalAddition.Add.AddAttack); }
    }

    /// <summary>
    /// 建立 buff、技能和移动组件
    /// </summary>
    protected void InitComponents(string[] skillIds)
    {
        _buffManager = new BuffManager(this);
        _moveComponent = new MoveComponent_Normal();
        _moveComponent.Init(this);
        _skillComponent = new SkillComponent_Normal();
        _skillComponent.Init(this, skillIds);
    }

    /// <summary>
    /// 载入模型：模型上的 ModelEntity 把动画事件转给 Notify
    /// </summary>
    public void LoadModel(string modelName)
    {
        GameObject model = GamePool.instance.GetGO(modelName, true, GamePool.PoolType.Model);
        if (model == null)
        {
            model = new GameObject(modelName);
        }
        model.transform.SetParent(transform, false);
        model.transform.localPosition = Vector3.zero;
        modelEntity = model.GetComponent<ModelEntity>() ?? model.AddComponent<ModelEntity>();
        modelEntity.Init(this);
    }

    protected virtual void Update()
    {
        if (HasDead)
        {
            return;
        }
        if (_buffManager != null)
        {
            _buffManager.OnUpdate();
        }
        if (_skillComponent != null)
        {
            _skillComponent.OnUpdate();
        }
        if (_moveComponent != null)
        {
            _moveComponent.OnUpdate();
        }
    }

    /// <summary>
    /// 受到伤害：无敌时不掉血；先加 buff，再扣血，血量到 0 时死亡
    /// </summary>
    public virtual void OnDamage(int damage, string atkerId = "", List<SkillEffect> effects = null, int skillId = 0, Transform fxTrans = null, float thrust = 0f)
    {
        if (HasDead)
        {
            return;
        }
        if (effects != null)
        {
            SkillEffectSelfCheck(effects);
        }
        if (_buffManager.HaveBuff(SkillEffectType.Invincible))
        {
            return;
        }
        health = Mathf.Max(0, health - damage);
        if (health <= 0)
        {
            OnDeath(atkerId);
        }
    }

    /// <summary>
    /// 把 buff 加给自己，buff id 为 "来源_类型"
    /// </summary>
    public void SkillEffectSelfCheck(List<SkillEffect> effects)
    {
        for (int i = 0; i < effects.Count; i++)
        {
            RPC_BuffAdd(effects[i].shoterID + "_" + (int)effects[i].effectType, effects[i]);
        }
    }

    public void RPC_BuffAdd(string buffId, SkillEffect effect)
    {
        if (!HasDead)
        {
            _buffManager.AddBuff(buffId, effect);
        }
    }

    /// <summary>
    /// 回血，不超过最大血量
    /// </summary>
    public void Base_AddBlood(int value, bool showText = true)
    {
        if (HasDead)
        {
            return;
        }
        health = Mathf.Clamp(health + value, 0, MaxHealth);
    }

    /// <summary>
    /// 刷新状态：冰冻时动作停住
    /// </summary>
    public void Base_RefreshState(bool refresh)
    {
        if (characterAni != null && _buffManager != null)
        {
            characterAni.speed = _buffManager.HaveBuff(SkillEffectType.Freeze) ? 0 : 1;
        }
    }

    /// <summary>
    /// 死亡只发生一次：清掉 buff 和技能，通知房间
    /// </summary>
    public virtual void OnDeath(string killerId)
    {
        if (HasDead)
        {
            return;
        }
        HasDead = true;
        health = 0;
        _buffManager.RemoveAllBuff();
        _skillComponent.Clear();
        RoomDataManager.instance.OnCtrlDied(this, killerId);
    }
}

/// <summary>
/// 主角和怪物
/// </summary>
public class PlayerCtrl : CharacterBaseCtrl
{
    public static PlayerCtrl LocalPlayerInstance;

    /// <summary>
    /// 用私有数据和怪物表行（主角为 null）初始化
    /// </summary>
    public virtual void Init(PlayerPrivateData ppData, MonsterData monster)
    {
        this.ppData = ppData;
        ppData.BaseCtrl = this;
        HasDead = false;
        LoadModel(monster != null ? monster.Model : GameDataManager.GetRoleModeName());
        InitComponents(monster != null ? ValueParseTool.ToStrs(monster.Skills, '|') : new string[0]);
        moveSpeedDefault = ppData.MoveSpeed;
        health = MaxHealth = Mathf.RoundToInt(ppData.playerMaxHealth * (1 + _totalAddition.Add.PlayerHpPer));
        RoomDataManager.instance.AddPlayer(this);
    }
}

/// <summary>
/// 模型：动画和挂点；动画事件转给角色的 Notify（ON_ANIM_END，事件名）
/// </summary>
public class ModelEntity : MonoBehaviour
{
    public Transform Transform_FXParent;
    public Transform Transform_ShootStartPoint;
    public Transform Transform_HpBar;
    public Transform Hand;
    public Transform FxPoint_109053;
    private CharacterBaseCtrl _ctrl;
    private Animator _animator;

    public Animator Animator
    {
        get { return _animator; }
    }

    public bool IsActive
    {
        get { return gameObject.activeSelf; }
    }

    public void Init(CharacterBaseCtrl ctrl)
    {
        _ctrl = ctrl;
        _animator = GetComponent<Animator>() ?? gameObject.AddComponent<Animator>();
        Transform_FXParent = Transform_FXParent ?? transform;
        Transform_ShootStartPoint = Transform_ShootStartPoint ?? transform;
        Transform_HpBar = Transform_HpBar ?? transform;
        Hand = Hand ?? transform;
        FxPoint_109053 = FxPoint_109053 ?? transform;
    }

    /// <summary>
    /// 按动作序号播放：0 待机，1 技能，2 技能二
    /// </summary>
    public void PlaySkill(int index)
    {
        _animator.Play(index == 0 ? "idle" : "skill" + (index == 1 ? "" : index.ToString()), 0, 0);
    }

    public void PlayAttack(string anim = "attack")
    {
        _animator.Play(anim, 0, 0);
    }

    public void SetMaterialRenderQ(int renderQ)
    {
    }

    // 动画事件
    private void StartAttack()
    {
        Send("StartAttack");
    }

    private void EndAttack()
    {
        Send("EndAttack");
    }

    private void AniEnd()
    {
        Send("AniEnd");
    }

    private void AnimEvent(string name)
    {
        Send(name);
    }

    private void Send(string name)
    {
        if (_ctrl != null)
        {
            _ctrl.Notify.broadcast<string>(EventID.ON_ANIM_END, name);
        }
    }
}
