using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 一个奖励格子：图标、品质、名字、数量和描述
/// </summary>
public class WndItemRewardMono : MonoBehaviour
{
    public Image imgQuality, imgIcon;
    public TextMeshProUGUI txtName;
    public TextMeshProUGUI txtNum;
    public TextMeshProUGUI txtDesc;
    /// <summary>
    /// 特效挂点
    /// </summary>
    public Transform transFx;

    /// <summary>
    /// 货币和钥匙显示数量；装备显示名字和品质，showDesc 时还显示品质描述
    /// </summary>
    public void SetData(RewardData data, bool showDesc)
    {
        CommonFunction.SetIcon(imgIcon, data.Icon);
        string count = "x" + data.RewardParam.ToInts('_')[0];
        switch ((RewardType)data.RewardType)
        {
            case RewardType.Gold:
            case RewardType.Diamond:
            case RewardType.Key_1:
            case RewardType.Key_2:
                CommonFunction.SetText(txtName, data.Name > 0 ? RefLanguageList.Instance.GetNewLanguage(data.Name) : "");
                CommonFunction.SetText(txtNum, count);
                CommonFunction.SetText(txtDesc, "");
                CommonFunction.SetIcon(imgQuality, "Quality_Normal");
                break;
            default:
                SetEquipData(RefEquipList.Instance.Get(data.RewardParam.ToInts('_')[0]), !showDesc);
                break;
        }
    }

    /// <summary>
    /// isEmptyData 时不显示数量和描述
    /// </summary>
    public void SetEquipData(EquipData data, bool isEmptyData = true)
    {
        if (data == null)
        {
            return;
        }
        CommonFunction.SetIcon(imgIcon, data.IconName);
        CommonFunction.SetIcon(imgQuality, CommonFunction.GetQualityImgName(data.Quality, false));
        CommonFunction.SetText(txtName, data.Name_Local);
        CommonFunction.SetColor(txtName, CommonFunction.GetQualityColor(data.Quality));
        CommonFunction.SetText(txtNum, isEmptyData ? "" : "x1");
        CommonFunction.SetText(txtDesc, isEmptyData ? "" : RefLanguageList.Instance.GetNewLanguage(1400 + data.Quality));
    }

    /// <summary>
    /// 按品质挂上光效
    /// </summary>
    public void AttachFx()
    {
        if (transFx == null)
        {
            return;
        }
        for (int i = transFx.childCount - 1; i >= 0; i--)
        {
            Destroy(transFx.GetChild(i).gameObject);
        }
        GameObject fx = Resources.Load<GameObject>("Effect/UI/Item_Fx");
        if (fx != null)
        {
            Instantiate(fx, transFx);
        }
    }
}
