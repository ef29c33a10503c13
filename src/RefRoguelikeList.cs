/*
 * Serves roguelike table rows loaded from the Roguelike asset through the shared reference-table
 * base class. Get scans the rows in order and returns the first with the ID, or null. Test gives
 * four region-id strings to a SubMission_Clock ten times each and logs its JSON after every call,
 * forty logs in all.
 */
using UnityEngine;

public class RefRoguelikeList : BaseRefDataSingleton<RefRoguelikeList, RoguelikeData>
{
    protected override string AssetPath {
        get {
            return "Roguelike";
        }
    }

    public RoguelikeData Get (int ID)
    {
        for (int i = 0, len = refList.Count; i < len; i++) {
            if (refList [i].ID == ID) {
                return refList [i];
            }
        }
        return null;
    }

    public void Test ()
    {
        SubMission_Clock sb = new SubMission_Clock ();
        for (int i = 0; i < 10; i++) {
            sb.SetRegionIds ("20001_20003", false);
            Debug.Log (JsonUtility.ToJson (sb));
        }
        for (int i = 0; i < 10; i++) {
            sb.SetRegionIds ("20011_20013", false);
            Debug.Log (JsonUtility.ToJson (sb));
        }
        for (int i = 0; i < 10; i++) {
            sb.SetRegionIds ("20021_20023", false);
            Debug.Log (JsonUtility.ToJson (sb));
        }
        for (int i = 0; i < 10; i++) {
            sb.SetRegionIds ("20031_20033", false);
            Debug.Log (JsonUtility.ToJson (sb));
        }
    }
}
