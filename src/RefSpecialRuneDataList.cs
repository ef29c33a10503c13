/*
 * Loads special rune records from JSON text into a list and looks them up by id, returning a new
 * object built from the match rather than the stored entry. Add appends each parsed array. A parse
 * failure is swallowed and leaves the list unchanged. InitLogout empties the list.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

public class RefSpecialRuneDataList : BaseRefDataSingleton<RefSpecialRuneDataList>
{
    public List<SpecialRuneData> refList = new List<SpecialRuneData>();
    public void InitLogout()
    {
        refList.Clear();
    }
    protected override string AssetPath { get { return "SpecialRuneData"; } }
    protected override void Add(string dt)
    {
        try
        {
            SpecialRuneData[] remoteData = JsonConvert.DeserializeObject<SpecialRuneData[]>(dt);
            // Entries are appended, so adding the same data twice leaves duplicates, and lookups
            // return the first one.
            refList.AddRange(remoteData);
        }
        catch (Exception)
        {
        }
    }


    public SpecialRuneData GetDataByID(int id)
    {
        int count = refList.Count;
        for (int i = 0; i < count; i++)
        {
            if (refList[i].Id == id)
                return CopyFrom(refList[i]);
        }
        // Null when no entry matches, which includes an empty list.
        return null;
    }

    public SpecialRuneData CopyFrom(SpecialRuneData specialRune)
    {
        return new SpecialRuneData(specialRune.Id,
                                    specialRune.Type,
                                    specialRune.Duration,
                                    specialRune.PointerType,
                                    specialRune.Pointer_SmallSize,
                                    specialRune.Pointer_CircleSize);
    }
}
