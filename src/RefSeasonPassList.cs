/*
 * Holds season pass rows loaded from the SeasonPass asset; Get returns the first row with the ID,
 * or null.
 */
using UnityEngine;

public class RefSeasonPassList : BaseRefDataSingleton<RefSeasonPassList, SeasonPassData>
{
    protected override string AssetPath {
        get {
            return "SeasonPass";
        }
    }

    public SeasonPassData Get (int ID)
    {
        for (int i = 0, len = refList.Count; i < len; i++) {
            if (refList [i].ID == ID) {
                return refList [i];
            }
        }
        return null;
    }

    public int Part { get; private set; }
    protected override void OnLoaded ()
    {
        base.OnLoaded ();
        // Part is ceil((rows − 1) / 5), so 11 rows give 2, 12 give 3 and a single row gives 0.
        Part = Mathf.CeilToInt ((refList.Count - 1) / 5f);
    }
}
