/*
 * Turns one roguelike table row into a list of monster spawn entries. Each Monster_N field gives a
 * count and its Chance_N a weight. ConvertToRegions collects the positive counts, draws a weighted
 * subset when Group is not 0, offsets ids in the isTD case, rescales SpawnsTick by the smallest
 * count and may append the Monster_2000 entry. The returned list is the static cache shared by
 * every instance, so the next call clears it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable] // 序列化
public class RoguelikeData
{
    public int ID;
    public float TotalHp;
    public int Group;
    public int Monster_1;
    public int Chance_1;
    public int Monster_23;
    public int Chance_23;
    public int Monster_21;
    public int Chance_21;
    public int Monster_24;
    public int Chance_24;
    public int Monster_29;
    public int Chance_29;
    public int Monster_44;
    public int Chance_44;
    public int Monster_51;
    public int Chance_51;
    public int Monster_48;
    public int Chance_48;
    public int Monster_22;
    public int Chance_22;
    public int Monster_50;
    public int Chance_50;
    public int Monster_25;
    public int Chance_25;
    public int Monster_26;
    public int Chance_26;
    public int Monster_49;
    public int Chance_49;
    public int Monster_2;
    public int Chance_2;
    public int Monster_14;
    public int Chance_14;
    public int Monster_2000;
    /// <summary>
    /// Scratch value shared by all calls; it holds the weight roll while drawing and the smallest
    /// count during rescaling.
    /// </summary>
    protected static int cacheInt = 0;
    protected static List<RegionId> cache = new List<RegionId> ();
    public List<RegionId> ConvertToRegions (bool isTD)
    {
        cache.Clear ();
        // Entries are added in this fixed order, not field order, with the count as LimitCount and
        // the weight as SpawnsTick.
        if (Monster_1 > 0) {
            cache.Add (new RegionId () { MonsterId = 1, LimitCount = Monster_1, SpawnsTick = Chance_1 });
        }
        if (Monster_21 > 0) {
            cache.Add (new RegionId () { MonsterId = 21, LimitCount = Monster_21, SpawnsTick = Chance_21 });
        }
        if (Monster_22 > 0) {
            cache.Add (new RegionId () { MonsterId = 22, LimitCount = Monster_22, SpawnsTick = Chance_22 });
        }
        if (Monster_23 > 0) {
            cache.Add (new RegionId () { MonsterId = 23, LimitCount = Monster_23, SpawnsTick = Chance_23 });
        }
        if (Monster_24 > 0) {
            cache.Add (new RegionId () { MonsterId = 24, LimitCount = Monster_24, SpawnsTick = Chance_24 });
        }
        if (Monster_25 > 0) {
            cache.Add (new RegionId () { MonsterId = 25, LimitCount = Monster_25, SpawnsTick = Chance_25 });
        }
        if (Monster_26 > 0) {
            cache.Add (new RegionId () { MonsterId = 26, LimitCount = Monster_26, SpawnsTick = Chance_26 });
        }
        if (Monster_29 > 0) {
            cache.Add (new RegionId () { MonsterId = 29, LimitCount = Monster_29, SpawnsTick = Chance_29 });
        }
        if (Monster_44 > 0) {
            cache.Add (new RegionId () { MonsterId = 44, LimitCount = Monster_44, SpawnsTick = Chance_44 });
        }
        if (Monster_48 > 0) {
            cache.Add (new RegionId () { MonsterId = 48, LimitCount = Monster_48, SpawnsTick = Chance_48 });
        }
        if (Monster_49 > 0) {
            cache.Add (new RegionId () { MonsterId = 49, LimitCount = Monster_49, SpawnsTick = Chance_49 });
        }
        if (Monster_50 > 0) {
            cache.Add (new RegionId () { MonsterId = 50, LimitCount = Monster_50, SpawnsTick = Chance_50 });
        }
        if (Monster_51 > 0) {
            cache.Add (new RegionId () { MonsterId = 51, LimitCount = Monster_51, SpawnsTick = Chance_51 });
        }
        if (Monster_2 > 0) {
            cache.Add (new RegionId () { MonsterId = 2, LimitCount = Monster_2, SpawnsTick = Chance_2 });
        }
        if (Monster_14 > 0) {
            cache.Add (new RegionId () { MonsterId = 14, LimitCount = Monster_14, SpawnsTick = Chance_14 });
        }
        if (Group != 0) {
            // Entries with weight 0 are removed before any draw.
            cache.RemoveAll (s => {
                return s.SpawnsTick == 0;
            });
            // Draws |Group| entries without replacement. Each round sums the weights, rolls in
            // that range and walks the list subtracting weights until the roll goes negative, so
            // weights 2 and 3 with a roll of 3 pick the second entry. Once the list is empty, a
            // round adds nothing.
            int g = Mathf.Abs (Group);
            List<RegionId> newCache = new List<RegionId> ();
            for (int i = 0; i < g; i++) {
                cacheInt = 0;
                for (int j = 0; j < cache.Count; j++) {
                    cacheInt += cache [j].SpawnsTick;
                }
                cacheInt = RandomTool.Range (0, cacheInt);
                for (int j = 0; j < cache.Count; j++) {
                    cacheInt -= cache [j].SpawnsTick;
                    if (cacheInt < 0) {
                        newCache.Add (cache [j]);
                        cache.RemoveAt (j);
                        break;
                    }
                }
            }
            cache = newCache;
        }
        if (isTD) {
            // In isTD mode every remaining MonsterId is shifted by 3000, so 21 becomes 3021.
            for (int i = 0; i < cache.Count; i++) {
                cache [i].MonsterId += 3000;
            }
        }
        // SpawnsTick is rewritten as each count divided by the smallest count, floored. Counts 3
        // and 7 give ticks 1 and 2. With no entry left there is nothing to rewrite.
        if (cache.Count > 0) {
            cacheInt = cache.OrderBy (d => d.LimitCount).ToList () [0].LimitCount;
        }
        for (int i = 0; i < cache.Count; i++) {
            cache [i].SpawnsTick = Mathf.FloorToInt ((float)cache [i].LimitCount / cacheInt);
        }
        // The Monster_2000 entry is added only when Group is 0 or negative, after the rescale, so
        // this method does not set its SpawnsTick.
        if (Group <= 0) {
            if (Monster_2000 > 0) {
                cache.Add (new RegionId () { MonsterId = 2000, LimitCount = Monster_2000 });
            }
        }
        return cache;
    }
}
