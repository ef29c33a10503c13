using System.Collections.Generic;

/// <summary>
/// 装备合成：选三件同样的装备
/// </summary>
public class WndNewEquipCombine : BaseWndSingleton<WndNewEquipCombine, WndNewEquipCombineMono>
{
    private readonly List<EquipInfo> _chosen = new List<EquipInfo>();

    public override void OnOpen()
    {
        _chosen.Clear();
        base.OnOpen();
    }

    /// <summary>
    /// 选中：和已选的能合成且不满三件时加入
    /// </summary>
    public void Select(EquipInfo info)
    {
        if (_chosen.Count < 3 && (_chosen.Count == 0 || info.CanCombine(_chosen[0])) && !_chosen.Contains(info))
        {
            _chosen.Add(info);
        }
    }

    public void Inverse(EquipInfo info)
    {
        _chosen.Remove(info);
    }
}

public class WndNewEquipCombineMono : BaseMono
{
}
