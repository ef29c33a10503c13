/*
 * Ring spawn whose spawns take a share of the boss's current hit points instead of the monster
 * data's. It replaces the parent's Start without calling it. It inherits the parent's Action, so
 * the spawns still slide out with their AI paused and are released after 0.4 seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using EventT;

public class SkillTrigger_Division360UseBossHp:SkillTrigger_Division360
{
    /// <summary>
    /// Fraction of the boss's current hit points given to each spawn.
    /// </summary>
    private float _hpPercent;
    public SkillTrigger_Division360UseBossHp(int index, SubSkillBase subSkillBase, SkillTrigger.SkillTriggerConditionBase condition, int[] param,
        float spawnRadius, float hpPercent):base(index,subSkillBase,condition,param, spawnRadius)
    {
        _hpPercent = hpPercent;
    }

    public override void Start()
    {
        // base.Start is not called; only the Running state and the reset of _time are done here.
        _triggerState = SkillTrigger.TriggerState.Running;
        _time = 0f;
        if (childs != null && childs.Length > 0)
        {
            float angleStep = 360f / (float)childs.Length;
            _list = new List<CharacterBaseCtrl>();
            _StartVectors = new Vector3[childs.Length];
            _EndVectors = new Vector3[childs.Length];
            Vector3 startPos = _subSkill.SkillTarget.StartPos;
            for (int i = 0; i < childs.Length; i++)
            {
                MonsterData monsterData = BaseRefDataSingleton<RefMonsterList, MonsterData>.Instance.Get(this.childs[i]);
                if (monsterData != null)
                {
                    Vector3 direction = Quaternion.AngleAxis((float)i * angleStep, Vector3.up) * Vector3.forward;
                    Vector3 endPos = startPos + direction * _spawnRadius;
                    Ray ray = new Ray(startPos, direction);
                    RaycastHit rayHit;
                    if (Physics.Raycast(ray, out rayHit, _spawnRadius, 65536))
                    {
                        endPos = rayHit.point - direction * _spawnRadius;
                    }
                    CharacterBaseCtrl characterBaseCtrl = null;
                    if(GameModeManager.Instance.GameMode is GameModeEndless)
                    {
                        SubMission_Endless smEndless = GameModeManager.Instance.CurMission.CurSubMission as SubMission_Endless;
                        // Reads the endless sub-mission's boss bar; for example, CurHp 4321 and
                        // _hpPercent 0.25 give RoundToInt(1080.25) = 1080 per spawn.
                        int maxHp = smEndless.BossBar.CurHp;
                        maxHp = Mathf.RoundToInt(maxHp*_hpPercent);
                        characterBaseCtrl = RoomDataManager.instance.CreateMonster(monsterData, startPos, i * angleStep * Vector3.up, maxHp, false);
                        // Only endless mode sets attack; the other branch keeps whatever
                        // CreateMonster assigns.
                        characterBaseCtrl.ppData.Attack = (smEndless.EcData != null ? smEndless.EcData.LevelAttack : 0) + 
                            Mathf.CeilToInt((smEndless.DifficultyLevel - 1) * MgrNewMain.instance.Params.EndlessAtkAdd);
                    }
                    else
                    {
                        // Outside endless mode, the hit points come from the static
                        // SubMission_Boss.bossBar.
                        int hp = SubMission_Boss.bossBar.CurHp;

                        characterBaseCtrl = RoomDataManager.instance.CreateMonster(monsterData, 
                            startPos, i * angleStep * Vector3.up, Mathf.RoundToInt(hp*_hpPercent), false);
                    }
                    
                    _list.Add(characterBaseCtrl);
                    characterBaseCtrl.AiComponent.Pause = true;
                    // Stored at the list index, so the inherited Action pairs each spawn with its
                    // own segment.
                    _StartVectors[_list.Count - 1] = startPos;
                    _EndVectors[_list.Count - 1] = endPos;
                }
            }
        }
    }
    
    public override void End()
    {
        base.End();
        SubSkill.Notify.broadcast<bool>(EventID.SKILLTRIGGER_ON_END, true);
    }
}
