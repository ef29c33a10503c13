/*
 * Shows one equipment cell for either the bag grid or the combine list, and routes its click by
 * mode. SetData fills the icon, level text, quality frame, type icon, new marker and upgrade
 * marker, and resets the mode to 0. SetCombineData reuses SetData, then switches to mode 1 and
 * sets the check and lock markers. A click on the quality image opens the equip info window in
 * mode 0, or selects or unselects the item in the combine window in mode 1. Clear empties the
 * cell.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

//对应美术主界面的Item对象
public class WndItemBagMono : MonoBehaviour
{
    public Image imgIcon, imgLvl;
    public TextMeshProUGUI txtLvl;
    public Image imgType;
    public Image imgQuality;

    public GameObject goCheck, goLock, goCanUse;

    [Space]
    public GameObject goUpgradable;

    public EquipInfo data { get; private set; }

    private int itemType;
    private bool isCheck;

    /// <summary>
    /// The handler is bound once here and reads itemType, isCheck and data at click time, so it
    /// follows whatever the last SetData or SetCombineData stored.
    /// </summary>
    private void Awake()
    {
        CommonFunction.SetButtonClick(imgQuality.gameObject, go =>
        {
            if (itemType == 0)
            {
                BaseWndSingleton<WndNewEquipInfo, WndNewEquipInfoMono>.Instance.SetData(data);
                // Opening the info window hides this cell's new marker at once.
                CommonFunction.SetObjActive(goCanUse, false);
            }
            else if (itemType == 1)
            {
                // A locked cell ignores clicks; goLock is tested for existence first because the
                // field may be left unassigned.
                if (goLock && goLock.activeSelf)
                    return;
                if (isCheck)
                    BaseWndSingleton<WndNewEquipCombine, WndNewEquipCombineMono>.Instance.Inverse(data);
                else
                    BaseWndSingleton<WndNewEquipCombine, WndNewEquipCombineMono>.Instance.Select(data);
            }
        });
    }

    public void SetData(EquipInfo _info)
    {
        data = _info;
        itemType = 0;
        CommonFunction.SetIcon(imgIcon, _info.Data.IconName);
        CommonFunction.SetEnable(imgLvl, false);
        CommonFunction.SetText(txtLvl, "Lv." + _info.Lvl);
        CommonFunction.SetIcon(imgQuality, CommonFunction.GetQualityImgName(data.Data.Quality, false));
        CommonFunction.SetIcon(imgType, CommonFunction.GetEquipTypeIcon(data.Data.EquipType));
        CommonFunction.SetObjActive(goCanUse, CommonFunction.CheckNewEquipFlag(data.Id));
        if (goUpgradable)
            goUpgradable.SetActive(data.CanUpgrade);
    }

    public void SetCombineData(EquipInfo _info, EquipInfo _chosenInfo, bool _check, bool _canCombine)
    {
        isCheck = _check;
        SetData(_info);
        // This has to come after SetData, which resets itemType to 0.
        itemType = 1;
        CommonFunction.SetObjActive(goCheck, isCheck);
        CommonFunction.SetObjActive(goCanUse, _canCombine);
        // With nothing chosen yet, the lock stays hidden; otherwise it shows when this item cannot
        // combine with the chosen one.
        if (isCheck)
            CommonFunction.SetObjActive(goLock, false);
        else
            CommonFunction.SetObjActive(goLock, _chosenInfo != null ? !_info.CanCombine(_chosenInfo) : false);
    }

    public void Clear()
    {
        data = null;
        CommonFunction.SetEnable(imgIcon, false);
        CommonFunction.SetEnable(imgLvl, false);
        CommonFunction.SetText(txtLvl, string.Empty);
        CommonFunction.SetEnable(imgQuality, false);
        CommonFunction.SetEnable(imgType, false);
        CommonFunction.SetObjActive(goCanUse, false);
        CommonFunction.SetObjActive(goLock, false);
        CommonFunction.SetObjActive(goCheck, false);
        CommonFunction.SetObjActive(goUpgradable, false);
    }
}
