using UnityEngine;

/// <summary>
/// 本地玩家的角色
/// </summary>
public class PlayerCtrl : MonoBehaviour
{
    public static PlayerCtrl LocalPlayerInstance;

    public PlayerPrivateData ppData = new PlayerPrivateData();

    public int MaxHealth = PlayerPrivateData.BaseHealth;
}
