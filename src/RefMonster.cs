/*
 * Holds monster rows and chooses monsters for spawning from lists of RegionId entries. Each entry
 * has a LimitCount quota, where -1 means unlimited. Every pick takes one from the first finite
 * quota for the chosen monster. GetRandomBoss draws a Type 1 row and can skip bosses that share
 * the last boss's model name with its digits removed. lastModel holds that name between calls.
 * GetSubHpTotal adds up a monster's scaled top HP and the HP of its Extend sub-monsters,
 * recursively.
 */
using System.Collections.Generic;
using System;
using System.Text.RegularExpressions;
using UnityEngine;

[Serializable]
public class MonsterData
{
    public int ID;
    public string Name;
    public int Type;
    public int Hp;  //血量
    public int TopHp; //怪物体力上限
    public float MoveSpeed;//移动速度
    public int Attack; //攻击力
    public float LevelRate;//对主角等级的计算系数

    public string Model;//模型名称
    public float Radius; //半径

    public string Scale;//模型

    public string Skills;//技能Id列表

    public string BeHitSound;

    public string DeadFx;

    public string AIIds;
    public int AutoSkillAI;

    public string Extend;

    public string BuffOffset;

    /// <summary>
    /// Returns a new object holding the values of the fields listed in the initializer.
    /// </summary>
    public MonsterData Clone()
    {
        MonsterData d = new MonsterData()
        {
            ID = ID,
            Name = Name,
            Type = Type,
            Hp = Hp,
            TopHp = TopHp,
            MoveSpeed = MoveSpeed,
            LevelRate = LevelRate,
            Model = Model,
            Radius = Radius,
            Scale = Scale,
            Skills = Skills,
            BeHitSound = BeHitSound,
            AIIds = AIIds,
            Extend = Extend
        };
        return d;
    }
}
/// <summary>
/// 怪物数据
/// </summary>
public class RefMonsterList : BaseRefDataSingleton<RefMonsterList, MonsterData>
{
    protected override string AssetPath
    {
        get { return "Monster"; }
    }
    public MonsterData Get(int ID)
    {
        int count = refList.Count;
        for (int i = 0; i < count; i++)
        {
            if (refList[i].ID == ID)
            {
                return refList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// A candidate must have Hp &lt;= hp &lt;= TopHp and a quota left. For example, hp 50 accepts a
    /// monster with Hp 30 and TopHp 80. One candidate is picked at random, one is taken from its
    /// quota, and its row is returned. If there are no candidates, the result is null.
    /// </summary>
    public MonsterData GetByHp(int hp, List<RegionId> regionIds)
    {
        int count = regionIds.Count;
        List<int> monsterIds = new List<int>();
        for (int i = 0; i < count; i++)
        {
            int mid = regionIds[i].MonsterId;
            MonsterData md = Get(mid);
            if (md != null)
            {
                if (md.Hp <= hp && md.TopHp >= hp)
                {
                    if (regionIds[i].LimitCount == -1 || regionIds[i].LimitCount > 0)
                    {
                        monsterIds.Add(mid);
                    }
                }
            }
        }
        if (monsterIds.Count > 0)
        {
            int mid = monsterIds[RandomTool.Range(0, monsterIds.Count)];

            for (int i = 0; i < count; i++)
            {
                // Only the first entry with this MonsterId and a finite quota is decremented, and
                // entries with -1 are skipped. A monster listed twice can therefore be charged
                // against a later entry.
                if (regionIds[i].MonsterId == mid && regionIds[i].LimitCount != -1)
                {
                    regionIds[i].LimitCount--;
                    break;
                }
            }

            return Get(mid);
        }
        return null;
    }

    /// <summary>
    /// Adds Hp times LimitCount over the entries, skipping ids with no row. Hp 100 with LimitCount
    /// 3 adds 300. An unlimited entry, with LimitCount -1, adds -100.
    /// </summary>
    public int GetMaxHp(List<RegionId> regionIds)
    {
        int count = regionIds.Count;
        int maxHp = 0;
        for (int i = 0; i < count; i++)
        {
            MonsterData md = Get(regionIds[i].MonsterId);
            if (md != null)
            {
                maxHp += md.Hp * regionIds[i].LimitCount;
            }
        }
        return maxHp;
    }

    /// <summary>
    /// The Model of the last boss picked with excludeLast, or set through SetExcludeModel, with
    /// every digit removed.
    /// </summary>
    protected string lastModel;
    /// <summary>
    /// With excludeLast, bosses whose Model starts with lastModel are skipped. For example,
    /// "Dragon" skips both "Dragon01" and "Dragon2". If every boss is skipped, ids is empty and the
    /// indexing throws. lastModel is updated only when excludeLast is true.
    /// </summary>
    public MonsterData GetRandomBoss(bool excludeLast = false)
    {
        List<int> ids = new List<int>();

        int count = refList.Count;
        for (int i = 0; i < count; i++)
        {
            MonsterData md = refList[i];
            if (md.Type == 1)
            {
                if (!excludeLast || string.IsNullOrEmpty(lastModel)
                    || !md.Model.StartsWith(lastModel))
                {
                    ids.Add(md.ID);
                }
            }
        }
        MonsterData d = Get(ids[UnityEngine.Random.Range(0, ids.Count)]);
        if (excludeLast)
        {
            // Regex "\d" removes each digit, so "Boss12" becomes "Boss".
            lastModel = Regex.Replace(d.Model,"\\d","");
        }
        return d;
    }
    public void SetExcludeModel(int id)
    {
        MonsterData d = Get(id);
        lastModel = Regex.Replace(d.Model, "\\d", "");
    }

    /// <summary>
    /// Works like GetByHp without the HP window: it picks any listed monster that has a row and a
    /// quota left.
    /// </summary>
    public MonsterData Get(List<RegionId> regionIds)
    {
        int count = regionIds.Count;
        List<int> monsterIds = new List<int>();
        for (int i = 0; i < count; i++)
        {
            int mid = regionIds[i].MonsterId;
            MonsterData md = Get(mid);
            if (md != null)
            {
                if (regionIds[i].LimitCount == -1 || regionIds[i].LimitCount > 0)
                {
                    monsterIds.Add(mid);
                }
            }
        }
        if (monsterIds.Count > 0)
        {
            int mid = monsterIds[RandomTool.Range(0, monsterIds.Count)];

            for (int i = 0; i < count; i++)
            {
                if (regionIds[i].MonsterId == mid && regionIds[i].LimitCount != -1)
                {
                    regionIds[i].LimitCount--;
                    break;
                }
            }

            return Get(mid);
        }
        return null;
    }

    /// <summary>
    /// A separate RegionId that holds the current group's monster. Its LimitCount counts how many
    /// more picks stay on that monster, starting from SpawnsTick. It persists between calls.
    /// </summary>
    protected RegionId lastRegion;
    /// <summary>
    /// An entry with MonsterId 2000 becomes a candidate only while the list is still empty, so it
    /// can only be the first candidate. Candidates also need a quota left. If no candidate is
    /// found, monster 1 is used, and an id with no row falls back to Get(1).
    /// </summary>
    public MonsterData GetByGroup(List<RegionId> regionIds)
    {
        int count = regionIds.Count;
        List<RegionId> candidates = new List<RegionId>();
        for (int i = 0; i < count; i++)
        {
            if (candidates.Count <= 0 || regionIds[i].MonsterId != 2000)
            {
                if (regionIds[i].LimitCount == -1 || regionIds[i].LimitCount > 0)
                {
                    candidates.Add(regionIds[i]);
                }
            }
        }
        int mid = 1;
        if (candidates.Count > 0)
        {
            // A new group is drawn only when there is none yet, the current one is used up, or its
            // monster is no longer a candidate. With SpawnsTick 3, the same monster is returned on
            // three calls in a row.
            if (lastRegion == null || lastRegion.LimitCount <= 0 || !candidates.Exists(r => r.MonsterId == lastRegion.MonsterId))
            {
                RegionId r = candidates[RandomTool.Range(0, candidates.Count)];
                lastRegion = new RegionId()
                {
                    MonsterId = r.MonsterId,
                    LimitCount = r.SpawnsTick
                };
            }
            //把随机从列表中剔除
            mid = lastRegion.MonsterId;
            // This uses up the group's count, while the loop below takes from the RegionId quota,
            // so both counts drop on every pick.
            lastRegion.LimitCount--;
            for (int i = 0; i < count; i++)
            {
                if (regionIds[i].MonsterId == mid && regionIds[i].LimitCount != -1)
                {
                    regionIds[i].LimitCount--;
                    break;
                }
            }
        }
        //从怪物列表中获取数据
        MonsterData mData = Get(mid);
        if (mData == null)
        {
            mData = Get(1);
        }
        return mData;
    }

    /// <summary>
    /// True when the first id in Extend names a row of Type 5. bid must have a row, because md is
    /// used without a null check.
    /// </summary>
    public bool isCombineBoss(int bid)
    {
        MonsterData md = Get(bid);
        if (!string.IsNullOrEmpty(md.Extend))
        {
            MonsterData firstPart = Get(ValueParseTool.ToInts(md.Extend, '|')[0]);
            if (firstPart != null)
            {
                if (firstPart.Type == 5)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Each level of the recursion returns round(TopHp × (LevelDifficultyIncrease + (Level − 1) ×
    /// LevelDifficulty) × LevelDifficultyPercent) plus its sub-monsters' totals. For example, TopHp
    /// 1000, increase 1.0, level 3, LevelDifficulty 0.1 and percent 1.0 give 1200. It needs a
    /// current mission, and an Extend chain that leads back to an earlier id never ends.
    /// </summary>
    public int GetSubHpTotal(int mid)
    {
        MonsterData d = RefMonsterList.Instance.Get(mid);
        //计算子怪物的血量
        int subHp = 0;
        if (d.Extend.Length > 0)
        {
            int[] subMonsters = ValueParseTool.ToInts(d.Extend, '|');
            for (int i = 0; i < subMonsters.Length; i++)
            {
                subHp += GetSubHpTotal(subMonsters[i]);
            }
        }
        return Mathf.RoundToInt(d.TopHp * (GameModeManager.Instance.CurMission.LevelDt.LevelDifficultyIncrease + (GameModeManager.Instance.CurMission.LevelDt.Level - 1) * MgrNewMain.instance.Params.LevelDifficulty) * MgrNewMain.instance.Params.LevelDifficultyPercent) + subHp;
    }
}
