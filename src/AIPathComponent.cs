using Pathfinding;

/// <summary>
/// 角色的寻路移动
/// </summary>
public class AIPathComponent : AIPath
{
    private CharacterBaseCtrl _ctrl;

    public void Init(CharacterBaseCtrl ctrl)
    {
        _ctrl = ctrl;
    }
}
