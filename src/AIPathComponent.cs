/*
 * Each frame, copies the character's state into the pathfinding agent before running the base
 * movement: speed follows MoveSpeed, and movement stops while the character is dead, held by a
 * skill or controlled.
 */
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

    /// <summary>
    /// 速度跟角色的移动速度；死亡、被控制、技能定住时不走
    /// </summary>
    protected override void Update()
    {
        maxSpeed = _ctrl.MoveSpeed;
        canMove = !_ctrl.HasDead && !_ctrl.MoveHolding && !_ctrl.BuffManager.IsControlled();
        base.Update();
    }
}
