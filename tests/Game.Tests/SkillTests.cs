/*
 * Covers the skill system from its parsed configs through casts, triggers and conditions.
 * ParseSkillTxt supplies configs and SkillMain instances. Each cast runs sub-skills whose triggers
 * wait on conditions and act on the caster, target and effect. The Run helper builds a single
 * SubSkillBase by hand in the order the sub-skill needs: Init, target, effect, triggers, then
 * Start. This lets one trigger type be observed in isolation.
 */
using System.Collections.Generic;
using System.Linq;
using SkillTrigger;
using UnityEngine;
using Xunit;

public class SkillTests : GameTest
{
    [Fact]
    public void InitRegistersEveryConfigOnce()
    {
        Fight();
        List<string> errors = new List<string>();
        // Collects error logs; the handler stays subscribed after the test ends.
        Application.logMessageReceived += (message, stack, type) => { if (type == LogType.Error) errors.Add(message); };
        ParseSkillTxt parse = ParseSkillTxt.Instance;
        // Fetched before Init is called again; getting the same instance back shows that
        // re-running Init keeps existing configs.
        SkillConfigBase_Abs config = parse.GetConfig("20000035");

        parse.Init();

        Assert.Same(config, parse.GetConfig("20000035"));
        Assert.Empty(errors);
        foreach (string id in new[] { "20000021", "20000047", "20000118", "200001", "200002", "200003", "100053", "300012" })
        {
            Assert.NotNull(parse.GetConfig(id));
            Assert.NotNull(parse.GetRuneSkillData(id));
        }
        // "20000095" has no config.
        Assert.Null(parse.GetConfig("20000095"));
        Assert.Equal(ConditionType.Reborn, parse.PassiveSkillConfig.Dic["100053"].Type);
        Assert.Equal(ConditionType.BeKillByPlayer, parse.PassiveSkillConfig.Dic["200002"].Type);
        Assert.Equal(ConditionType.DivisionSelf, parse.PassiveSkillConfig.Dic["300009"].Type);
    }

    [Fact]
    public void ACastRunsItsTriggersInTheOrderTheirConditionsSet()
    {
        PlayerCtrl hero = Fight();
        PlayerCtrl monster = Monster(1, new Vector3(0, 0, 30));
        SkillMain main = ParseSkillTxt.Instance.GetSkillMain(hero.OwnerID, "20000035");
        SkillTarget target = new SkillTarget(Vector3.zero, Vector3.zero, monster.OwnerID, SkillTargetEnum.Enemy);

        main.Start(target);
        // Taken right after Start, before any frame runs, so that its triggers can be followed.
        SubSkillBase first = hero.SkillComponent.RunningList[0];
        Host.Run(3);

        Assert.True(hero.Animator.GetCurrentAnimatorStateInfo(0).IsName("Shoot"));
        // The effect does not exist 3 frames in and does exist 13 frames in: the effect trigger
        // waits on an earlier trigger's condition.
        Assert.Null(first.Fx);
        Host.Run(10);
        Assert.NotNull(first.Fx);
        Vector3 fxPos = first.Fx.transform.position;
        Host.Run(5);
        // The effect travels in +z, toward the monster at z 30.
        Assert.True(first.Fx.transform.position.z > fxPos.z);
        Host.RunUntil(() => hero.SkillComponent.RunningList.Count == 0, 300);
        // One more update after the running list empties, so that the main skill reports its end.
        main.OnUpdate();
        Assert.True(main.IsEnd);
        Assert.All(first.Triggers, t => Assert.Equal(TriggerState.End, t.TriggerState));
    }

    [Fact]
    public void AHeroCastsByItselfAndItsProjectilesDamageTheEnemy()
    {
        PlayerCtrl hero = Fight();
        PlayerCtrl monster = Monster(33, new Vector3(0, 0, 4));
        int hp = monster.Health;

        hero.SkillComponent.AddSkill("20000035", true);
        Host.Run(40);

        int damage = hp - monster.Health;
        Assert.True(damage > 0);
        // Total damage must be a whole number of single AttackPercent 3 hits, however many hits
        // landed.
        Assert.Equal(0, damage % (int)FightTools.GetDamage(DamageType.AttackPercent, hero, monster, 3));
        Assert.True(hero.SkillComponent.InSkillCD("20000035"));
    }

    [Fact]
    public void NoCastWhileTheCasterIsStunnedOrTheFightIsPaused()
    {
        PlayerCtrl hero = Fight();
        PlayerCtrl monster = Monster(1, new Vector3(0, 0, 4));
        int hp = monster.Health;
        hero.RPC_BuffAdd("stun", new SkillEffect { effectType = SkillEffectType.Stun, effectTime = 5 });

        hero.SkillComponent.AddSkill("20000035", true);
        Host.Run(40);
        Assert.Equal(hp, monster.Health);

        hero.BuffManager.RemoveBuffByType(SkillEffectType.Stun);
        // Setting the mode state to End alone is enough to block casting.
        GameModeManager.Instance.GameMode.SetModeState(GameModeBase.ModeState.End);
        Host.Run(40);
        Assert.Equal(hp, monster.Health);
    }

    [Fact]
    public void ACharacterDiesOnceWhenItsHealthReachesZero()
    {
        PlayerCtrl hero = Fight();
        PlayerCtrl monster = Monster(1, new Vector3(0, 0, 4));
        int died = 0;
        RoomDataManager.instance.Notify.add<string>(RoomProtocal.UpdatePlayer_Died, id => died++);

        // Leaves the monster at 1 HP; the two 5-damage hits below kill it once, clamp its health
        // to 0 and remove it from the lookup.
        monster.OnDamage(monster.Health - 1, hero.OwnerID);
        Assert.False(monster.HasDead);
        monster.OnDamage(5, hero.OwnerID);
        monster.OnDamage(5, hero.OwnerID);

        Assert.True(monster.HasDead);
        Assert.Equal(0, monster.Health);
        Assert.Equal(1, died);
        Assert.Null(RoomDataManager.instance.GetPlayerCtrl(monster.OwnerID));
    }

    [Fact]
    public void ConditionsGateByTimeAnimationEventAndBroadcast()
    {
        PlayerCtrl hero = Fight();
        SkillTriggerCondition_Time time = new SkillTriggerCondition_Time(0.5f);
        SkillTriggerCondition_AnimaFinish anim = new SkillTriggerCondition_AnimaFinish(hero, "StartAttack");
        EventNotifyBase<ushort> notify = new EventNotifyBase<ushort>();
        SkillTriggerCondition_Broadcast broadcast = new SkillTriggerCondition_Broadcast(notify);
        SkillTriggerCondition_BroadCondition key = new SkillTriggerCondition_BroadCondition(notify, "PlayAnim");

        for (int i = 0; i < 14; i++)
        {
            Host.Step();
            // Fourteen steps fall short of 0.5 s; the fifteenth reaches it.
            time.OnUpdate();
        }
        Assert.False(time.CheckCondition());
        Host.Step();
        time.OnUpdate();
        Assert.True(time.CheckCondition());

        hero.Notify.broadcast<string>(EventT.EventID.ON_ANIM_END, "EndAttack");
        // The condition answers only to the end of its own animation name.
        Assert.False(anim.CheckCondition());
        hero.Notify.broadcast<string>(EventT.EventID.ON_ANIM_END, "StartAttack");
        Assert.True(anim.CheckCondition());

        Assert.False(broadcast.CheckCondition());
        notify.broadcast(EventT.EventID.SKILLTRIGGER_ON_START);
        // Fires once the start event is broadcast.
        Assert.True(broadcast.CheckCondition());

        notify.broadcast<string>(EventT.EventID.SKILLTRIGGER_BROADCAST, "PlayAnim");
        Assert.True(key.CheckCondition());
        notify.broadcast<string>(EventT.EventID.SKILLTRIGGER_BROADCAST, "Other");
        // The key condition follows the latest broadcast, so "Other" turns it false again.
        Assert.False(key.CheckCondition());
    }

    /// <summary>
    /// A sub-skill of the caster with one trigger and an effect of its own, started as a skill
    /// starts it.
    /// </summary>
    private static SubSkillBase Run(CharacterBaseCtrl ctrl, string mainSkillId, GameObject fx, System.Func<SubSkillBase, SkillTriggerBase> trigger)
    {
        SubSkillBase sub = new SubSkillBase();
        // The sub-skill id is the main skill's id with "1" appended.
        sub.Init(ctrl, mainSkillId, mainSkillId + "1");
        sub.SetSkillTarget(new SkillTarget(Vector3.zero, Vector3.zero, "0", SkillTargetEnum.Enemy));
        sub.Fx = fx;
        sub.SetTriggers(trigger(sub));
        sub.Start(null);
        return sub;
    }

    [Fact]
    public void AnOrbitIsHiddenWhenItsCasterDies()
    {
        PlayerCtrl hero = Fight();
        PlayerCtrl monster = Monster(1, new Vector3(5, 0, 5));
        GameObject orb = new GameObject("Orb");
        bool? targetChange = null;
        monster.Notify.add<bool>(CharacterBaseCtrl.TargetChange, value => targetChange = value);
        // The monster is the caster, so its death should stop the orbit.
        Run(monster, "20000035", orb, sub => new SkillTrigger_Fly(1, sub, new SkillTriggerConditionBase(), FlyType.Around, new FlyAction.FlyParam(1, 40)));
        Host.Run(3);

        monster.OnDamage(monster.Health, hero.OwnerID);
        Host.Run(1);

        Assert.False(orb.activeSelf);
        // Its death also broadcasts TargetChange with false.
        Assert.False(targetChange);
    }

    [Fact]
    public void ACheckColliderThatEndsOrHasNoEffectLeavesNoColliderOn()
    {
        PlayerCtrl hero = Fight();
        List<string> errors = new List<string>();
        Application.logMessageReceived += (message, stack, type) => { if (type == LogType.Error || type == LogType.Exception) errors.Add(message); };
        GameObject fx = GamePool.instance.GetGO("Flower_attack", true, GamePool.PoolType.Effect);
        // One checker sits on a pooled effect and is finished by hand below; the other is built
        // with no effect at all.
        SubSkillBase delayed = Run(hero, "20000054", fx, sub => new SkillTrigger_CheckCollider(1, sub, new SkillTriggerConditionBase(), SkillCollider.OnTriggerType.EnterAndStay, new[] { 12, 19, 20 }, SkillTargetEnum.Enemy, 999f, 1f));
        Run(hero, "20000035", null, sub => new SkillTrigger_CheckCollider(1, sub, new SkillTriggerConditionBase(), SkillCollider.OnTriggerType.EnterAndStay, new[] { 12, 19, 20 }, SkillTargetEnum.Enemy, 999f, 0f, true));
        Host.Run(5);

        delayed.Finish();
        Host.Run(40);

        // After the finish and 40 frames, the pooled effect's collider must be off, and neither
        // checker may log an error or exception.
        Assert.False(fx.GetComponent<Collider>().enabled);
        Assert.Empty(errors);
    }

    [Fact]
    public void ALaserReleasesItsTargetWhenItEnds()
    {
        PlayerCtrl hero = Fight();
        PlayerCtrl monster = Monster(1, new Vector3(0, 0, 4));
        SubSkillBase laser = Run(hero, "20000044", null, sub => new SkillTrigger_LaserHitEnemy(1, sub, new SkillTriggerConditionBase(), 10f, 0.5f));
        Host.Run(3);
        // The laser records the hit monster in SkillTargetDic, keyed by the monster's id, with the
        // skill's id as the value.
        Assert.Equal("20000044", hero.SkillComponent.SkillTargetDic[monster.OwnerID]);

        laser.Finish();

        // Finishing the sub-skill removes that entry right away.
        Assert.False(hero.SkillComponent.SkillTargetDic.ContainsKey(monster.OwnerID));
    }

    [Fact]
    public void ADashMovesItsOwnerByItsDirectionAndDistance()
    {
        PlayerCtrl hero = Fight();
        Run(hero, "20000035", null, sub => new SkillTrigger_Jump(1, sub, new SkillTriggerConditionBase(), Vector3.forward, 5f));
        Host.Run(30);

        // A jump of 5 forward from the origin ends at z 5.
        Assert.Equal(5f, hero.SelfTrans.position.z, 2);
    }

    [Fact]
    public void TwoCurvingEffectsBowOutByTheirFlightsWidth()
    {
        PlayerCtrl hero = Fight();
        Run(hero, "20000035", null, sub => new SkillTrigger_DoubleFxFlyCurve(1, sub, new SkillTriggerConditionBase(), "109063", "109063_3", Vector3.zero, Vector3.zero, 8f));
        // The two effects are found by name prefix, in the order FindObjectsOfType returns them.
        GameObject[] fx = GameObject.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.name.StartsWith("Effect_109063")).ToArray();
        Host.Run(7);

        // halfway out (t = 0.48) each effect stands 1.5 (8 / 8 * 1.5) to its side of the line
        Assert.Equal(new[] { 1.5f, -1.5f }, fx.Select(g => (float)System.Math.Round(g.transform.position.x, 1)));
    }

    [Fact]
    public void AShotFromTheBulletPointCanReflectAndFollow()
    {
        PlayerCtrl hero = Fight();
        GameObject fx = GamePool.instance.GetGO("109063", true, GamePool.PoolType.Effect);
        // Starts from the hero's bullet point, with ReflectFollow flight.
        Run(hero, "20000035", fx, sub => new SkillTrigger_FlyFromBulletPoint(1, sub, new SkillTriggerConditionBase(), FlyType.ReflectFollow, new FlyAction.FlyParam_Reflect(10, 10, 1)));
        Host.Run(5);

        Assert.True(fx.transform.position.z > 1f);
    }

    [Fact]
    public void AFlyingBladeHoldsWhereItIsWhileTheAimFindsNoGround()
    {
        PlayerCtrl hero = Fight();
        hero.BindJoyStick();
        // A thumb transform is given to the bound joystick so that the aim can be read.
        hero.JoyStick.thumbTransform = new GameObject("Thumb").transform;
        SubSkillAround sub = new SubSkillAround();
        sub.Init(hero, "20000035", "200000351");
        sub.Fx = new GameObject("Blade");
        sub.Fx.transform.position = new Vector3(3, 1, 3);
        sub.SetTriggers(new SkillTrigger_PlayAround_DirFly(1, sub, new SkillTriggerConditionBase(), 90f, 2f, 0f, 1, BodyBips.Body));
        // The FxFly event is broadcast with false before Start.
        sub.Notify.broadcast<bool>((ushort)SubSkillBase.SubSkillEvent.FxFly, false);
        sub.Start(null);
        Host.Run(5);

        // The blade stays exactly where it was placed.
        Assert.Equal(new Vector3(3, 1, 3), sub.Fx.transform.position);
    }
}
