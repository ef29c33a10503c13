/*
 * Abstract base for character movement. Init stores the owning controller for subclasses, which
 * supply moving, stopping, clearing and per-frame updates.
 */
using UnityEngine;

public abstract class MoveComponent : IComponent, IMove
{
    protected CharacterBaseCtrl _ctrl;
    public abstract void Clear();

    public abstract void Move(Vector3 NextPoint, float stopDis, Callback MoveFinish);

    public virtual void Init(CharacterBaseCtrl ctrl)
    {
        _ctrl = ctrl;
    }

    public abstract void OnUpdate();

    public abstract void SmartMove(Vector3 lookAtV3);

    public abstract void Stop();

    public abstract void ResetLastDir();
}
