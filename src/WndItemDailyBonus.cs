/*
 * Fills one daily login reward cell from the reward table, and hides the cell when the reward or
 * its equipment row is not found. SetData picks the reward id from the slot index, and the
 * reward's RewardType then decides which name, color, frame and icon are shown.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class WndItemDailyBonus : MonoBehaviour
{
    public TextMeshProUGUI txtTitle;
    public Image imgQuality, imgIcon;
    public TextMeshProUGUI txtItem;

    public GameObject goRecv, goRecved;

    public int RewardId { get; private set; }

    public RewardData Data { get; private set; }

    public void SetData(int index, bool repeat)
    {
        // Ids run consecutively from 22001, so index 2 gives 22003. When repeat is set and the
        // player has logged in more than six times, the id moves up by 7, so index 2 becomes
        // 22010.
        RewardId = 22001 + index;
        if (repeat && GameDataManager.PlayerLoginNum > 6)
        {
            RewardId += 7;
        }
        Data = BaseRefDataSingleton<RefRewardList, RewardData>.Instance.Get(RewardId);
        // RewardId and Data stay set even when the cell is hidden, so callers can still read them.
        if (Data == null)
        {
            gameObject.SetActive(false);
            return;
        }
        gameObject.SetActive(true);
        // The title is formatted with a 1-based day number, so index 0 shows as 1.
        CommonFunction.SetText(txtTitle, 1018, index + 1);

        var type = (RewardType)Data.RewardType;
        // Any RewardType without a case here leaves the text and icons as an earlier fill set
        // them.
        switch (type)
        {
            case RewardType.Equip:
                // For Equip, RewardParam holds the equipment table id as a whole number.
                var equipData = BaseRefDataSingleton<RefEquipList, EquipData>.Instance.Get(Data.RewardParam.ToInt());
                if (equipData == null)
                {
                    gameObject.SetActive(false);
                }
                else
                {
                    CommonFunction.SetText(txtItem, equipData.Name_Local);
                    CommonFunction.SetColor(txtItem, CommonFunction.GetQualityColor(equipData.Quality));
                    CommonFunction.SetIcon(imgQuality, CommonFunction.GetQualityImgName(equipData.Quality, false));
                    CommonFunction.SetIcon(imgIcon, equipData.IconName);
                }
                break;
            case RewardType.Gold:
                // Gold and Diamond show only the amount from RewardParam with fixed frame and icon
                // sprites, and they do not set the text color.
                CommonFunction.SetText(txtItem, "x" + Data.RewardParam.ToInt());
                CommonFunction.SetIcon(imgQuality, "Quality_Gold");
                CommonFunction.SetIcon(imgIcon, "Icon_Gold");
                break;
            case RewardType.Diamond:
                CommonFunction.SetText(txtItem, "x" + Data.RewardParam.ToInt());
                CommonFunction.SetIcon(imgQuality, "Quality_Diamond");
                CommonFunction.SetIcon(imgIcon, "Icon_Diamond");
                break;
            case RewardType.Key_1:
                {
                    CommonFunction.SetText(txtItem, BaseRefDataSingleton<RefLanguageList, LanguageData>.Instance.GetNewLanguage(2046));
                    CommonFunction.SetColor(txtItem, CommonFunction.GetQualityColor(4));
                    CommonFunction.SetIcon(imgQuality, "Quality_Normal");
                    CommonFunction.SetIcon(imgIcon, "Icon_Key_1");
                }
                break;
            case RewardType.Key_2:
                {
                    CommonFunction.SetText(txtItem, BaseRefDataSingleton<RefLanguageList, LanguageData>.Instance.GetNewLanguage(2047));
                    CommonFunction.SetColor(txtItem, CommonFunction.GetQualityColor(5));
                    CommonFunction.SetIcon(imgQuality, "Quality_Normal");
                    CommonFunction.SetIcon(imgIcon, "Icon_Key_2");
                }
                break;
            case RewardType.Chest:
            case RewardType.Item:
                {
                    // RewardParam is split on '_' and only its first number is used as an
                    // equipment id, so "3001_2" looks up 3001.
                    var sParams = Data.RewardParam.ToInts('_');
                    var equip = BaseRefDataSingleton<RefEquipList, EquipData>.Instance.Get(sParams[0]);
                    // The name falls back in order: the reward's own language id when Name is
                    // above 0, then the equipment's name, then an empty string. The icon falls
                    // back the same way from Data.Icon to the equipment icon, and the color uses
                    // quality 1 when no equipment row is found.
                    CommonFunction.SetText(txtItem, Data.Name > 0 ? BaseRefDataSingleton<RefLanguageList, LanguageData>.Instance.GetNewLanguage(Data.Name) : (equip != null) ? equip.Name_Local : "");
                    CommonFunction.SetColor(txtItem, CommonFunction.GetQualityColor(equip != null ? equip.Quality : 1));
                    CommonFunction.SetIcon(imgQuality, "Quality_Normal");
                    CommonFunction.SetIcon(imgIcon, !string.IsNullOrEmpty(Data.Icon) ? Data.Icon : (equip != null) ? equip.IconName : "");
                }
                break;
        }
    }
}
