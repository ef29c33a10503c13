/*
 * Spawns one monster per configured id in a ring around the sub-skill's start position, then
 * slides the spawns outward for a moment before letting them act. Start creates each spawn at the
 * centre with its AI paused and stores a start and end point at the same index as the spawn in
 * _list. Action, run each frame, moves every living spawn along its stored segment. Once 0.4
 * seconds have passed, Action unpauses the spawns and calls End, which broadcasts
 * SKILLTRIGGER_ON_END with true. In endless mode each spawn's hit points and attack are scaled
 * from the current sub-mission.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using EventT;

public class SkillTrigger_Division360 : SkillTrigger.SkillTriggerBase
{
    /// <summary>
    /// Monster ids, one spawn per entry; their count sets the angular spacing, even for ids that
    /// have no monster data.
    /// </summary>
    protected int[] childs;
    protected List<CharacterBaseCtrl> _list = new List<CharacterBaseCtrl>();
    protected float _spawnRadius;
    protected float _time;
    protected Vector3[] _StartVectors;
    protected Vector3[] _EndVectors;

    public SkillTrigger_Division360(int index, SubSkillBase subSkillBase, SkillTrigger.SkillTriggerConditionBase condition, int[] param, float spawnRadius) : base(index, subSkillBase, condition)
    {
        this.childs = param;
        this._spawnRadius = spawnRadius;
    }

    public override void Start()
    {
        base.Start();
        this._time = 0f;
        if (this.childs != null && this.childs.Length > 0)
        {
            // Example: four ids give 90 degrees per step, so the directions turned about the up
            // axis are forward, right, back and left.
            float angleStep = 360f / (float)this.childs.Length;
            this._list = new List<CharacterBaseCtrl>();
            this._StartVectors = new Vector3[this.childs.Length];
            this._EndVectors = new Vector3[this.childs.Length];
            Vector3 startPos = this._subSkill.SkillTarget.StartPos;
            for (int i = 0; i < this.childs.Length; i++)
            {
                MonsterData monsterData = BaseRefDataSingleton<RefMonsterList, MonsterData>.Instance.Get(this.childs[i]);
                if (monsterData != null)
                {
                    Vector3 direction = Quaternion.AngleAxis((float)i * angleStep, Vector3.up) * Vector3.forward;
                    Vector3 endPos = startPos + direction * this._spawnRadius;
                    Ray ray = new Ray(startPos, direction);
                    RaycastHit rayHit;
                    // If something on the masked layers lies within the radius along this
                    // direction, the end point becomes one radius back from the hit point,
                    // measured along the direction.
                    if (Physics.Raycast(ray, out rayHit, this._spawnRadius, 65536))
                    {
                        endPos = rayHit.point - direction * this._spawnRadius;
                    }
                    CharacterBaseCtrl characterBaseCtrl = null;
                    if(GameModeManager.Instance.GameMode is GameModeEndless)
                    {
                        int hp = monsterData.Hp;
                        SubMission_Endless subMission_Endless = GameModeManager.Instance.CurMission.CurSubMission as SubMission_Endless;
                        hp += subMission_Endless.EcData != null ? subMission_Endless.EcData.BaseHp : 0;
                        // Example: Hp 100, BaseHp 20, DifficultyLevel 3 and EndlessAdd 0.1 give
                        // ceil(120 * 1.2) = 144.
                        hp = Mathf.CeilToInt(hp * (1f + (subMission_Endless.DifficultyLevel - 1) * MgrNewMain.instance.Params.EndlessAdd));
                        characterBaseCtrl = RoomDataManager.instance.CreateMonster(monsterData, startPos, i * angleStep * Vector3.up, hp, false);
                        // Overwrites the spawn's attack with the level attack plus the rounded-up
                        // difficulty bonus.
                        characterBaseCtrl.ppData.Attack = (subMission_Endless.EcData != null ? subMission_Endless.EcData.LevelAttack : 0) +
                            Mathf.CeilToInt((subMission_Endless.DifficultyLevel - 1) * MgrNewMain.instance.Params.EndlessAtkAdd);
                    }
                    else
                    {
                        characterBaseCtrl = RoomDataManager.instance.CreateMonster(monsterData, startPos, i * angleStep * Vector3.up, 0, true);
                    }
                    this._list.Add(characterBaseCtrl);
                    // Stays paused while Action moves the spawn, and Action unpauses it at the
                    // end.
                    characterBaseCtrl.AiComponent.Pause = true;
                    // Indexed by list position, so each spawn keeps its own slide even when an id
                    // has no monster data.
                    this._StartVectors[this._list.Count - 1] = startPos;
                    this._EndVectors[this._list.Count - 1] = endPos;
                }
            }
        }
    }
    public override void Action()
    {
        base.Action();
        this._time += Time.deltaTime;
        // _list skips missing ids; the vectors are stored at the same list index.
        for (int i = 0; i < this._list.Count; i++)
        {
            if (!this._list[i].HasDead)
            {
                // The lerp spans 0.5 seconds but Action stops at 0.4, so a spawn covers about 80
                // percent of its segment (0.4 / 0.5), a little more if the last frame overshoots.
                this._list[i].SelfTrans.position = Vector3.Lerp(_StartVectors[i], _EndVectors[i], _time / 0.5f);
            }
        }
        // With an empty _list, the trigger still waits 0.4 seconds before it ends.
        if (this._time >= 0.4f)
        {
            for (int j = 0; j < this._list.Count; j++)
            {
                if (!this._list[j].HasDead)
                {
                    this._list[j].AiComponent.Pause = false;
                }
            }
            this.End();
        }
    }

    public override void End()
    {
        base.End();
        this.SubSkill.Notify.broadcast<bool>(EventID.SKILLTRIGGER_ON_END, true);
    }
}
