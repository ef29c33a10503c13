/*
 * Moves effect objects along flight paths, one strategy object per flight. The caller calls Init
 * with a FlyParam and Start with the effect, then calls FlyUpdate once per frame; it returns the
 * distance left, and a result at or below 0 means the flight is over. FlyActionStraight tracks the
 * distance flown in _flown and calls the virtual Move to place the effect. Subclasses either
 * reshape the path in Move or override FlyUpdate to end the flight on other conditions. Reset
 * zeroes _flown so one instance can be reused. FlyAction_CurveVertical stands apart: it is time
 * based, takes the start and end point on every call, and returns the fraction of time left.
 */
using UnityEngine;

/// <summary>
/// 飞行：每帧移动特效，返回剩余的距离，到 0 时飞行结束
/// </summary>
public abstract class FlyActionBase
{
    /// <summary>
    /// Init must run before FlyUpdate, because the straight and derived actions read _param on
    /// every frame.
    /// </summary>
    public abstract void Init(FlyAction.FlyParam param);

    public virtual void Start(GameObject fx)
    {
    }

    public abstract float FlyUpdate(GameObject fx);

    public virtual void Reset()
    {
    }
}

public static class FlyAction
{
    /// <summary>
    /// 速度（每秒）和距离
    /// </summary>
    public class FlyParam
    {
        public float Speed;
        public float Distance;

        public FlyParam(float speed, float distance)
        {
            Speed = speed;
            Distance = distance;
        }
    }

    /// <summary>
    /// 反弹：最多反弹 ReflectCount 次，MaxTime 秒后结束（-1 不限）
    /// </summary>
    public class FlyParam_Reflect : FlyParam
    {
        public int ReflectCount;
        public float MaxTime;

        /// <summary>
        /// The default maxTime of -1 means there is no time limit, because FlyAction_Reflect only
        /// checks MaxTime when it is greater than 0.
        /// </summary>
        public FlyParam_Reflect(float speed, float distance, int reflectCount = 3, float maxTime = -1f) : base(speed, distance)
        {
            ReflectCount = reflectCount;
            MaxTime = maxTime;
        }
    }

    /// <summary>
    /// 跟随落下：特效的朝向
    /// </summary>
    public class FlyParam_DropFollow : FlyParam
    {
        public Vector3 Euler;

        public FlyParam_DropFollow(float speed, float distance, Vector3 euler) : base(speed, distance)
        {
            Euler = euler;
        }
    }

    /// <summary>
    /// 沿特效的朝向直线飞行
    /// </summary>
    public class FlyActionStraight : FlyActionBase
    {
        protected FlyParam _param;
        /// <summary>
        /// This is the distance covered since construction or the last Reset. Move runs before it
        /// is increased, so subclasses compute the new position from _flown + step.
        /// </summary>
        protected float _flown;

        public override void Init(FlyParam param)
        {
            _param = param;
        }

        public override float FlyUpdate(GameObject fx)
        {
            // Example: with Speed 10 and a deltaTime of 0.02, the step is 0.2. With Distance 5,
            // the result reaches 0 after 25 such frames. The last step is not clamped, so the
            // result can go below 0.
            float step = _param.Speed * Time.deltaTime;
            Move(fx, step);
            _flown += step;
            return _param.Distance - _flown;
        }

        protected virtual void Move(GameObject fx, float step)
        {
            // The effect moves along its current forward. Subclasses that rotate the transform
            // before calling base.Move therefore steer the flight.
            fx.transform.position += fx.transform.forward * step;
        }

        public override void Reset()
        {
            _flown = 0;
        }
    }
}

/// <summary>
/// 弧线：朝 forward 飞，同时向侧面偏出一条弧（中点偏离最大）
/// </summary>
public class FlyActionCurve : FlyAction.FlyActionStraight
{
    protected Transform _owner;
    /// <summary>
    /// This direction is normalized, so Distance is measured in world units along it. The
    /// transform's own rotation has no effect on the curve.
    /// </summary>
    protected Vector3 _forward;
    /// <summary>
    /// This is the peak sideways offset as a fraction of Distance. The term 4*t*(1-t) equals 1 at t
    /// = 0.5, so with Distance 8 and _bend 0.25 the midpoint sits 2 units to the side.
    /// </summary>
    protected float _bend = 0.25f;
    private Vector3 _start;

    public FlyActionCurve(Transform owner, Vector3 forward)
    {
        _owner = owner;
        _forward = forward.normalized;
    }

    /// <summary>
    /// Start must be called before the first FlyUpdate, because Move places the effect absolutely
    /// from _start rather than adding to its position.
    /// </summary>
    public override void Start(GameObject fx)
    {
        _start = fx.transform.position;
    }

    protected override void Move(GameObject fx, float step)
    {
        // Dividing by at least 0.01 prevents a division by zero when Distance is 0. Clamping holds
        // the effect at the end point once the distance is exceeded.
        float t = Mathf.Clamp01((_flown + step) / Mathf.Max(0.01f, _param.Distance));
        // For a forward of (0,0,1), the cross product gives (1,0,0), so the arc bends to the
        // right. A vertical forward gives a zero vector and a straight path.
        Vector3 side = Vector3.Cross(Vector3.up, _forward);
        fx.transform.position = _start + _forward * _param.Distance * t + side * _param.Distance * _bend * 4 * t * (1 - t);
    }
}

/// <summary>
/// 斜向弧线：偏出的幅度更大
/// </summary>
public class FlyAction_CurveAngle : FlyActionCurve
{
    public FlyAction_CurveAngle(Transform owner, Vector3 forward) : base(owner, forward)
    {
        // This doubles the peak offset to half of Distance.
        _bend = 0.5f;
    }
}

/// <summary>
/// S 形：直线飞行，左右摆动
/// </summary>
public class FlyAction_SLine : FlyAction.FlyActionStraight
{
    private Transform _owner;
    /// <summary>
    /// This is the sideways offset already applied. Move adds only the change, so the position
    /// follows the sine wave instead of accumulating offsets.
    /// </summary>
    private float _lastOffset;

    public FlyAction_SLine(Transform owner)
    {
        _owner = owner;
    }

    protected override void Move(GameObject fx, float step)
    {
        // The amplitude is 1.5 units, and one full swing takes 4π, about 12.57 units of distance.
        // At 3.14 units flown, the offset is sin(1.57) * 1.5, about 1.5.
        float offset = Mathf.Sin((_flown + step) * 0.5f) * 1.5f;
        fx.transform.position += fx.transform.forward * step + fx.transform.right * (offset - _lastOffset);
        _lastOffset = offset;
    }
}

/// <summary>
/// 追踪：每帧转向目标再前进；目标不在时直线飞行
/// </summary>
public class FlyAction_Follow : FlyAction.FlyActionStraight
{
    protected CharacterBaseCtrl _target;

    public FlyAction_Follow(CharacterBaseCtrl target)
    {
        _target = target;
    }

    protected override void Move(GameObject fx, float step)
    {
        // When the target is gone or dead, steering stops and the effect keeps its last heading.
        if (_target != null && !_target.HasDead)
        {
            Vector3 dir = _target.TranFx.position - fx.transform.position;
            // Zeroing y keeps steering horizontal, so the effect keeps its height. The length
            // check avoids LookRotation with a zero vector when the effect is directly above the
            // target.
            dir.y = 0;
            if (dir.sqrMagnitude > 0.0001f)
            {
                fx.transform.rotation = Quaternion.LookRotation(dir);
            }
        }
        base.Move(fx, step);
    }
}

/// <summary>
/// 反弹：碰到墙（Wall 层）时按法线反射，反弹次数用完后结束
/// </summary>
public class FlyAction_Reflect : FlyAction.FlyActionStraight
{
    protected CharacterBaseCtrl _ctrl;
    /// <summary>
    /// Each wall hit decrements this, and the flight ends once it drops below 0. With ReflectCount
    /// 3 it goes 2, 1, 0, and the fourth hit gives -1, so the effect bounces three times. Without a
    /// FlyParam_Reflect it starts at 0 and the first hit ends the flight.
    /// </summary>
    protected int _reflectLeft;
    protected float _time;

    public FlyAction_Reflect(CharacterBaseCtrl ctrl)
    {
        _ctrl = ctrl;
    }

    public override void Init(FlyAction.FlyParam param)
    {
        base.Init(param);
        FlyAction.FlyParam_Reflect reflect = param as FlyAction.FlyParam_Reflect;
        _reflectLeft = reflect != null ? reflect.ReflectCount : 0;
    }

    public override float FlyUpdate(GameObject fx)
    {
        FlyAction.FlyParam_Reflect reflect = _param as FlyAction.FlyParam_Reflect;
        _time += Time.deltaTime;
        // The time limit is checked before moving, so the frame that reaches MaxTime does not move
        // the effect.
        if (reflect != null && reflect.MaxTime > 0 && _time >= reflect.MaxTime)
        {
            return 0;
        }
        float remain = base.FlyUpdate(fx);
        // The flight still ends at Distance through remain, even while bounces are left.
        return _reflectLeft < 0 ? 0 : remain;
    }

    protected override void Move(GameObject fx, float step)
    {
        RaycastHit hit;
        // The ray reaches half a unit beyond this frame's step, so the effect turns before it
        // enters the wall. The mask selects only the GameLayer.Wall layer.
        if (Physics.Raycast(fx.transform.position, fx.transform.forward, out hit, step + 0.5f, 1 << (int)GameLayer.Wall))
        {
            _reflectLeft--;
            // The heading is mirrored across the hit normal. OnReflect may then replace it, and
            // base.Move moves along the final heading in the same frame.
            fx.transform.rotation = Quaternion.LookRotation(Vector3.Reflect(fx.transform.forward, hit.normal));
            OnReflect(fx);
        }
        base.Move(fx, step);
    }

    protected virtual void OnReflect(GameObject fx)
    {
    }
}

/// <summary>
/// 反弹，飞行距离在反弹后重新计算
/// </summary>
public class FlyAction_ReflectFly : FlyAction_Reflect
{
    public FlyAction_ReflectFly(CharacterBaseCtrl ctrl) : base(ctrl)
    {
    }

    protected override void OnReflect(GameObject fx)
    {
        // Restarting the count gives the full Distance again after every bounce.
        _flown = 0;
    }
}

/// <summary>
/// 反弹后转向最近的敌人
/// </summary>
public class FlyAction_ReflectFollow : FlyAction_Reflect
{
    public FlyAction_ReflectFollow(CharacterBaseCtrl ctrl) : base(ctrl)
    {
    }

    protected override void OnReflect(GameObject fx)
    {
        // This picks the nearest enemy of _ctrl once per bounce. The heading is set here only and
        // does not track the enemy afterward.
        CharacterBaseCtrl target = SkillTools.GetSkillTarget_MinDis(_ctrl, SkillTargetEnum.Enemy, false, 999f, false);
        if (target != null)
        {
            Vector3 dir = target.SelfTrans.position - fx.transform.position;
            dir.y = 0;
            if (dir.sqrMagnitude > 0.0001f)
            {
                fx.transform.rotation = Quaternion.LookRotation(dir);
            }
        }
    }
}

/// <summary>
/// 从空中落下：特效先升到 Distance 高处，再以 Speed 落回放下的位置；落地的那一帧还算在飞（落地时的碰撞能算上），下一帧结束
/// </summary>
public class FlyAction_DropDown : FlyAction.FlyActionStraight
{
    public override void Start(GameObject fx)
    {
        // The effect is lifted by Distance, so falling the full Distance returns it to the height
        // it was placed at.
        fx.transform.position += Vector3.up * _param.Distance;
    }

    public override float FlyUpdate(GameObject fx)
    {
        if (_flown >= _param.Distance)
        {
            return 0;
        }
        // The step is clamped so the effect lands exactly at the start height.
        float step = Mathf.Min(_param.Speed * Time.deltaTime, _param.Distance - _flown);
        fx.transform.position += Vector3.down * step;
        _flown += step;
        // The 0.001 keeps the landing frame positive. For example, with Distance 5 fully covered
        // this returns 0.001, and the next call returns 0 from the check above.
        return _param.Distance - _flown + 0.001f;
    }
}

/// <summary>
/// 从放下的高处落到目标脚下（最多落 Distance），落下时水平追着目标；落地的那一帧还算在飞，下一帧结束
/// </summary>
public class FlyAction_DropFollow : FlyAction.FlyActionStraight
{
    private CharacterBaseCtrl _target;

    public FlyAction_DropFollow(CharacterBaseCtrl target)
    {
        _target = target;
    }

    public override float FlyUpdate(GameObject fx)
    {
        Vector3 pos = fx.transform.position;
        // The ground is the target's foot height, or world height 0 when there is no target.
        float ground = _target != null ? _target.SelfTrans.position.y : 0f;
        if (pos.y <= ground || _flown >= _param.Distance)
        {
            return 0;
        }
        if (_target != null && !_target.HasDead)
        {
            // The effect chases the target's x and z at its own height, at up to Speed per frame.
            // This is separate from the vertical step, so the total movement can exceed Speed.
            Vector3 to = new Vector3(_target.SelfTrans.position.x, pos.y, _target.SelfTrans.position.z);
            pos = Vector3.MoveTowards(pos, to, _param.Speed * Time.deltaTime);
        }
        // The step is limited by speed, height above ground and distance left. For example, with
        // Speed 10, deltaTime 0.1 and 0.4 above ground, the step is 0.4.
        float step = Mathf.Min(_param.Speed * Time.deltaTime, pos.y - ground, _param.Distance - _flown);
        pos.y -= step;
        fx.transform.position = pos;
        _flown += step;
        return _param.Distance - _flown + 0.001f;
    }
}

/// <summary>
/// 竖直抛物线：time 秒内从起点飞到终点，最高 height
/// </summary>
public class FlyAction_CurveVertical
{
    private float _time;
    private float _height;
    private float _elapsed;

    public FlyAction_CurveVertical(float time, float height)
    {
        _time = time;
        _height = height;
    }

    /// <summary>
    /// 返回剩余的比例（到 0 时落到终点）
    /// </summary>
    public float FlyUpdate(GameObject fx, Vector3 start, Vector3 end)
    {
        _elapsed += Time.deltaTime;
        // The time is at least 0.01, so a time of 0 does not divide by zero.
        float t = Mathf.Clamp01(_elapsed / Mathf.Max(0.01f, _time));
        // The arc peaks at _height when t = 0.5. For example, a height of 2 at t = 0.25 adds
        // 2*4*0.25*0.75 = 1.5. The start and end are passed on every call, so a moving end point
        // is followed.
        fx.transform.position = Vector3.Lerp(start, end, t) + Vector3.up * _height * 4 * t * (1 - t);
        return 1 - t;
    }
}
