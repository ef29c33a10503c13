using UnityEngine;

/// <summary>
/// 变羊的模型：角色变羊时动作由它的 Animator 播放
/// </summary>
public class SheepLogic : MonoBehaviour
{
    public Animator Animator;
}
