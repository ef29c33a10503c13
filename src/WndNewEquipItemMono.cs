using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WndNewEquipItemMono : MonoBehaviour
{
    public Image imgIcon;
    public TextMeshProUGUI txtLvl;
    /// <summary>
    /// 换装时高亮可换的部位
    /// </summary>
    public GameObject objEquipFull;
}
