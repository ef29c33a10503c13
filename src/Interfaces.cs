/// <summary>
/// 角色的组件：每帧更新，清理
/// </summary>
public interface IComponent
{
    void Clear();

    void OnUpdate();
}

/// <summary>
/// 移动
/// </summary>
public interface IMove
{
    void Move(UnityEngine.Vector3 NextPoint, float stopDis, Callback MoveFinish);

    void Stop();
}

namespace SkillTrigger
{
    /// <summary>
    /// 技能触发器：开始、行动、结束
    /// </summary>
    public interface ISkillTrigger
    {
        void Start();

        void Action();

        void End();
    }
}
