using System;

[Serializable]
public class EquipData
{
    public int Id;
    public string IconName;
}

public class RefEquipList : BaseRefDataSingleton<RefEquipList, EquipData>
{
    protected override string AssetPath
    {
        get { return "Equip"; }
    }

    public EquipData Get(int Id)
    {
        int count = refList.Count;
        for (int i = 0; i < count; i++)
        {
            if (refList[i].Id == Id)
            {
                return refList[i];
            }
        }
        return null;
    }
}
