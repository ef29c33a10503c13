/*
 * Holds talent effect rows loaded from the TalentEffect asset; Get scans them in order and returns
 * the first row with the ID, or null.
 */
using UnityEngine;

public class RefTalentEffectList : BaseRefDataSingleton<RefTalentEffectList, TalentEffectData>
{
    protected override string AssetPath {
        get {
            return "TalentEffect";
        }
    }

    public TalentEffectData Get (int ID)
    {
        for (int i = 0, len = refList.Count; i < len; i++) {
            if (refList [i].ID == ID) {
                return refList [i];
            }
        }
        return null;
    }
}
