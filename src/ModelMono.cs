using UnityEngine;

/// <summary>
/// 模型预制上的脚本
/// </summary>
public class ModelMono : MonoBehaviour
{
}
