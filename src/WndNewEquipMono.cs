/*
 * Holds the scene references for the equipment window and grows its pool of bag cells on demand.
 * EquipPartData names each equipment slot by type and index.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TMPro;

public class WndNewEquipMono : MonoBehaviour
{
    public GameObject wndItem;//item基础对象
    public RectTransform itemContent;//itemContent
    [HideInInspector]
    public List<WndItemBagMono> lstItem;

    public GameObject goModelRoot;
    public RectTransform modelAxis;

    public Button btnClose;
    public ScrollRect scrollRect;
    public Button btnPosition, btnQuality, btnCombine;
    public TextMeshProUGUI txtEquip,
        txtCollect,
        txtQuality_Language,
        txtPosition_Language,
        txtCombine,
        txtATK;

    /// <summary>
    /// 职业部位生成器
    /// </summary>
    public EquipPartData[] equipItem;
    public GameObject maskButton;

    public WndItemBagMono GetEmptyItemMono(int index)
    {
        // An index past the pool clones the wndItem template under itemContent and appends the
        // clone, so callers asking for 0, 1, 2 in order get a new cell at each step. A clone
        // without WndItemBagMono yields null.
        if (index >= lstItem.Count)
        {
            var itemObj = Instantiate(wndItem, itemContent);
            var wndItemBag = itemObj.GetComponent<WndItemBagMono>();
            if (wndItemBag != null)
            {
                lstItem.Add(wndItemBag);
                return wndItemBag;
            }
        }
        else
        {
            return lstItem[index];
        }
        return null;
    }
}

/// <summary>
/// Key joins type and index, so Weapon with Index 2 gives "Weapon_2", the form that the slot
/// lookups use.
/// </summary>
[Serializable]
public class EquipPartData
{
    public EquipType Type;      //部位类型
    public WndNewEquipItemMono Item;            //物品对象
    [Range(1, 2)]
    public int Index = 1;      //部位
    public string Key
    {
        get
        {
            return Type.ToString() + "_" + Index;
        }
    }
}
