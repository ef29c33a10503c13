/*
 * Drives the equipment screen. It reads the player's worn-slot map and equipment records from
 * GameDataManager, fills the slot views and attribute totals, lists equipment in a scrolling bag
 * grid, and shows the role model with weapon models beside it. RefreshEquipGrid is the central
 * path: RefreshData parses both JSON stores and sorts the bag list, ShowModel rebuilds the model
 * and weapons from that parsed data, and RefreshGrid pushes the list into cells. The first grid
 * fill runs as a coroutine, one cell per frame; later fills are immediate. A swap goes through
 * StartExchange, then ExchangeEquip or a mask click, both ending in OverExchange.
 */
using System;
using System.Text;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class WndNewEquip : BaseWndSingleton<WndNewEquip, WndNewEquipMono>
{
    /// <summary>
    /// This list is rebuilt from scratch on each RefreshData, so a reference to an older list does
    /// not see later changes.
    /// </summary>
    public List<EquipInfo> EquipData { get; private set; }

    private EquipInfo exEquipInfo;

    /// <summary>
    /// Slot views keyed by EquipPartData.Key, such as "Weapon_1"; the dictionary is filled once in
    /// OnInit.
    /// </summary>
    private Dictionary<string, WndNewEquipItem> m_dic;

    private UIModelRenderer modelRenderer;

    /// <summary>
    /// Parsed copies of GameDataManager.PlayerEquips (slot key to equip id) and PlayerEquipData
    /// (equip id to record). RefreshData refreshes them, and the attribute totals and weapon models
    /// read them.
    /// </summary>
    private JsonValue _playerEquips;
    private JsonValue _playerEquipData;

    /// <summary>
    /// Counts worn items that can upgrade. RefreshData resets it, GetAttrStr(true) counts it, and
    /// RefreshRedDot shows it.
    /// </summary>
    private int canUpgrade;

    /// <summary>
    /// Becomes true only when the first coroutine build finishes; until then, each RefreshGrid
    /// restarts that build.
    /// </summary>
    private bool hasItemLoaded;
    private Coroutine gridBuild;

    private RawImage modelImage;
    /// <summary>
    /// Weapon holder objects keyed by slot key; ShowWeapons destroys and recreates them.
    /// </summary>
    private Dictionary<string, GameObject> m_dicWeapons;

    /// <summary>
    /// Name of the role model last requested, so that ShowRoleModel can skip reloading the same
    /// model.
    /// </summary>
    private string curModel;
    public override void OnDestroy()
    {
        base.OnDestroy();
    }

    public override void OnInit(GameObject _wnd)
    {
        base.OnInit(_wnd);
        // The template cell is hidden because the grid shows only its clones.
        if (mono.wndItem)
            mono.wndItem.gameObject.SetActive(false);

        m_dic = new Dictionary<string, WndNewEquipItem>();
        foreach (var item in mono.equipItem)
        {
            if (item.Item == null)
                continue;
            // A later entry with the same Key replaces an earlier one, and entries without an Item
            // view get no slot.
            m_dic[item.Key] = new WndNewEquipItem(item.Item, item.Type);
        }

        CommonFunction.SetButtonClick(mono.btnQuality, (go) =>
        {
            // Each sort button switches to its own order, after which RefreshData hides that
            // button and shows the other one.
            _sortType = 2;
            RefreshEquipGrid();
        });

        CommonFunction.SetButtonClick(mono.btnPosition, (go) =>
        {
            _sortType = 1;
            RefreshEquipGrid();
        });
        CommonFunction.SetButtonClick(mono.btnClose, (go) =>
        {
            OnClose();
        });
        CommonFunction.SetButtonClick(mono.btnCombine, (go) =>
        {
            BaseWndSingleton<WndNewEquipCombine, WndNewEquipCombineMono>.Instance.OnOpen();
        });

        // Clicking the mask during an exchange cancels it through OverExchange.
        CommonFunction.SetButtonClick(mono.maskButton, OverExchange);

        modelRenderer = UIModelRenderer.Create(mono.goModelRoot, 512, 384, 2f, false);
        modelRenderer.SetBloom(0.7f, 0.75f, 0.25f, 1);

        hasItemLoaded = false;
    }

    protected override void AddListener()
    {
        // RefreshEquipData and RefreshCurrency both lead to a full RefreshEquipGrid.
        // RemoveListener takes each listener off again with the same delegate.
        Messenger.AddListener("RefreshLocalText", RefreshLocalText);
        Messenger.AddListener("RefreshEquipData", RefreshEquipGrid);
        Messenger.AddListener("RefreshCurrency", RefreshCurrency);
    }

    protected override void RemoveListener()
    {
        Messenger.RemoveListener("RefreshLocalText", RefreshLocalText);
        Messenger.RemoveListener("RefreshEquipData", RefreshEquipGrid);
        Messenger.RemoveListener("RefreshCurrency", RefreshCurrency);
    }

    void RefreshLocalText()
    {
        CommonFunction.SetText(mono.txtEquip, BaseRefDataSingleton<RefLanguageList, LanguageData>.Instance.GetNewLanguage(2055));
        CommonFunction.SetText(mono.txtCollect, BaseRefDataSingleton<RefLanguageList, LanguageData>.Instance.GetNewLanguage(2057));
        CommonFunction.SetText(mono.txtPosition_Language, BaseRefDataSingleton<RefLanguageList, LanguageData>.Instance.GetNewLanguage(2058));
        CommonFunction.SetText(mono.txtQuality_Language, BaseRefDataSingleton<RefLanguageList, LanguageData>.Instance.GetNewLanguage(2059));
        CommonFunction.SetText(mono.txtCombine, BaseRefDataSingleton<RefLanguageList, LanguageData>.Instance.GetNewLanguage(2060));
        // Without refresh, GetAttrStr formats the totals from the last recalculation.
        CommonFunction.SetText(mono.txtATK, GetAttrStr());
    }

    public override void OnOpen()
    {
        base.OnOpen();
        RefreshLocalText();
        // Each open starts sorted by quality, whatever order was chosen before closing.
        _sortType = 2;
        RefreshEquipGrid();
    }

    public override void OnClose()
    {
        base.OnClose();
    }

    #region 数据界面
    private int _sortType = 1;//排序类型 1部位 2品质
    private void RefreshData()
    {
        //设置按钮显隐
        if (_sortType == 1)
        {
            CommonFunction.SetObjActive(mono.btnQuality, true);
            CommonFunction.SetObjActive(mono.btnPosition, false);
        }
        else
        {
            CommonFunction.SetObjActive(mono.btnQuality, false);
            CommonFunction.SetObjActive(mono.btnPosition, true);
        }

        // Both stores are parsed before GetAttrStr(true), which hands them to each slot view, and
        // before ShowModel, which reads them for the weapon models.
        _playerEquips = JsonUtilityPlus.ToObject(GameDataManager.PlayerEquips);
        _playerEquipData = JsonUtilityPlus.ToObject(GameDataManager.PlayerEquipData);
        EquipData = new List<EquipInfo>();
        canUpgrade = 0;

        CommonFunction.SetText(mono.txtATK, GetAttrStr(true));

        // Entries are skipped when their JSON is null, when IsGetValue finds their id in the
        // worn-slot map, or when their EquipId has no table row. int.Parse expects EquipId to be
        // numeric.
        var equipDict = _playerEquipData.value_ as Dictionary<string, object>;
        foreach (var key in equipDict.Keys)
        {
            var jsonValue = new JsonValue(equipDict[key]);
            if (!jsonValue.IsNull())
            {
                var id = jsonValue.Get("Id").GetString();
                var equipId = jsonValue.Get("EquipId").GetString();
                var lvl = jsonValue.Get("EquipLvl").GetInt();
                if (!_playerEquips.IsGetValue(id))
                {
                    var dbItem = BaseRefDataSingleton<RefEquipList, EquipData>.Instance.Get(int.Parse(equipId));
                    if (dbItem != null)
                    {
                        var info = new EquipInfo(jsonValue, dbItem);
                        EquipData.Add(info);
                        info.CheckUpgradable();
                    }
                }
            }
        }
        // Sorting uses EquipInfo.CompareTo with the current _sortType, so the grid order changes
        // when a sort button is pressed.
        EquipData.Sort((data1, data2) =>
        {
            return data1.CompareTo(data2, _sortType);
        });

        // When CombatGuideOver is set, the equip with table Id 11003 moves to the front and the
        // red dot is broadcast with an empty string; otherwise RefreshRedDot(false) decides the
        // dot.
        if (WndToutorial.CombatGuideOver)
        {
            var cloud = EquipData.Find(d => d.Data.Id == 11003);
            if (cloud != null)
            {
                EquipData.Remove(cloud);
                EquipData.Insert(0, cloud);
            }

            Messenger<string>.Broadcast("RefreshRedDot_EQUIP", string.Empty);
        }
        else
        {
            RefreshRedDot(false);
        }
    }
    #endregion

    #region 换装
    /// <summary>
    /// Starts a swap by storing the item to put on, showing the mask and marking every slot of the
    /// same EquipType with objEquipFull. ExchangeEquip relies on exEquipInfo having been set here.
    /// </summary>
    public void StartExchange(EquipInfo exInfo)
    {
        exEquipInfo = exInfo;
        CommonFunction.SetObjActive(mono.maskButton, true);
        foreach (var item in mono.equipItem)
        {
            if (item.Item == null)
                continue;
            CommonFunction.SetObjActive(item.Item.objEquipFull, item.Type == exInfo.Data.EquipType);
        }
    }

    /// <summary>
    /// Finds the slot key whose value is tarInfo.Id, writes exEquipInfo.Id there and saves the map
    /// back. If IsGetValue reports no match, nothing is written; either way the mask closes and the
    /// screen refreshes.
    /// </summary>
    public void ExchangeEquip(EquipInfo tarInfo)
    {
        var equips = JsonUtilityPlus.ToObject(GameDataManager.PlayerEquips);
        if (equips.IsGetValue(tarInfo.Id))
        {
            var keys = equips.GetKeys();
            for (int i = 0; i < keys.Length; i++)
            {
                // The first matching slot takes the new id, and break keeps any other slot from
                // being changed.
                if (equips.Get(keys[i]).GetString() == tarInfo.Id)
                {
                    equips.Add(keys[i], exEquipInfo.Id);
                    GameDataManager.PlayerEquips = JsonUtilityPlus.ToString(equips);
                    break;
                }
            }
        }
        OverExchange(null);
    }

    public void OverExchange(GameObject go)
    {
        CommonFunction.SetObjActive(mono.maskButton, false);
        RefreshEquipGrid();
    }

    /// <summary>
    /// Returns null when no slot key starts with type. With exactly one match and allSlot false, it
    /// returns that match even if it is filled. Otherwise it returns the first empty match in m_dic
    /// order, or string.Empty when all matches are filled. For "Weapon" with Weapon_1 filled and
    /// Weapon_2 empty, the result is "Weapon_2".
    /// </summary>
    public string TryGetEmptyPart(string type, bool allSlot = false)
    {
        var dicArr = m_dic.Keys.Where(x => x.StartsWith(type)).ToArray();
        if (dicArr.Length == 0)
            return null;
        if (dicArr.Length == 1 && !allSlot)
        {
            return dicArr[0];
        }
        else
        {
            foreach (var sub in dicArr)
            {
                if (m_dic[sub].IsEmpty)
                    return sub;
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// Matches against the freshly parsed equips.
    /// </summary>
    public string GetEquipPart(string id)
    {
        // Returns the slot key that holds id, or string.Empty when no slot holds it.
        var equips = JsonUtilityPlus.ToObject(GameDataManager.PlayerEquips);
        foreach (var x in m_dic)
        {
            if (equips.Get(x.Key).GetString() == id)
            {
                return x.Key;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// 获取对话中的装备格子
    /// </summary>
    /// <param name="type">装备类型【index和count从1开始】</param>
    /// <param name="index"></param>
    /// <returns></returns>
    public WndNewEquipItem GetEquipItem(EquipType type, int index)
    {
        // Builds the same form as EquipPartData.Key, so EquipType.Weapon with 2 gives "Weapon_2".
        string key = type.ToString() + "_" + index;
        if (m_dic.ContainsKey(key))
        {
            return m_dic[key];
        }
        return null;
    }
    #endregion

    public void RefreshEquipGrid()
    {
        RefreshData();
        ShowModel(true);
        // The grid is refilled here only once cells exist; the first fill comes through
        // OnMdiSelected.
        if (mono.lstItem.Count > 0)
            RefreshGrid();
    }

    public void OnMdiSelected(bool value)
    {
        // Only a selection that arrives before a build has finished starts the grid.
        if (value && !hasItemLoaded)
        {
            RefreshGrid();
        }
    }

    private IEnumerator IE_RefreshGrid()
    {
        if (mono.wndItem == null)
            yield break;
        for (int i = 0; i < EquipData.Count; i++)
        {
            // WaitForEndOfFrame spreads the work so that one cell is filled per frame.
            var item = mono.GetEmptyItemMono(i);
            yield return new WaitForEndOfFrame();
            item.SetData(EquipData[i]);
            item.gameObject.SetActive(true);
        }
        // Cells a stopped build filled beyond the current data are hidden.
        for (int i = EquipData.Count; i < mono.lstItem.Count; i++)
        {
            mono.lstItem[i].gameObject.SetActive(false);
        }

        // This is set only after every cell is filled, so a build stopped midway sends the next
        // RefreshGrid down the coroutine path again.
        hasItemLoaded = true;
    }

    private void RefreshGrid()
    {
        if (!hasItemLoaded)
        {
            // A running build is stopped, so two builds never overlap.
            if (gridBuild != null)
                mono.StopCoroutine(gridBuild);
            gridBuild = mono.StartCoroutine(IE_RefreshGrid());
            return;
        }
        // Once loaded, the grid is refilled in one pass that reuses cells and hides the extras.
        for (int i = 0; i < EquipData.Count; i++)
        {
            var item = mono.GetEmptyItemMono(i);
            item.SetData(EquipData[i]);
            item.gameObject.SetActive(true);
        }
        for (int i = EquipData.Count; i < mono.lstItem.Count; i++)
        {
            mono.lstItem[i].gameObject.SetActive(false);
        }
    }

    public void ResetScrollPos()
    {
        // A value of 1 puts the scroll view at its top.
        if (mono.scrollRect)
            mono.scrollRect.verticalNormalizedPosition = 1f;
    }

    /// <summary>
    /// 显示人物模型
    /// </summary>
    /// <param name="value"></param>
    private void ShowModel(bool value, float textureSize = 768f)
    {
        // true shows the role model and weapons; false clears the model, and ShowWeapons then only
        // destroys the weapons.
        if (value)
            ShowRoleModel(false);
        else
            modelRenderer.SetModel(null, 4f, 0.9f, 0f, 5f);
        ShowWeapons(value);
    }

    private void ShowWeapons(bool value)
    {
        if (m_dicWeapons == null)
            m_dicWeapons = new Dictionary<string, GameObject>();

        // Previous holders are destroyed first so that repeated refreshes do not pile up weapon
        // copies.
        foreach (var item in m_dicWeapons)
        {
            GameObject.Destroy(item.Value);
        }

        if (!value)
            return;

        //加上武器
        foreach (var item in m_dic)
        {
            // Contains matches both Weapon and SubWeapon slot keys, so both kinds get models;
            // CreateWeapons tells them apart by prefix.
            if (item.Key.Contains(EquipType.Weapon.ToString()))
            {
                CreateWeapons(item.Key, _playerEquips, _playerEquipData);
            }
        }
    }

    private void CreateWeapons(string indexName, JsonValue _equipsJson, JsonValue _equipDataJson)
    {
        // Follows the slot key to an equip id in the worn map, then to its record, then through
        // EquipId to the table row, and loads "Model/<ModeName>_L". If any link is not found, it
        // stops without creating anything.
        var equipId = _equipsJson.Get(indexName);
        if (!equipId.IsNull())
        {
            var equipGUID = equipId.GetString();
            var equipData = _equipDataJson.Get(equipGUID);
            if (!equipData.IsNull())
            {
                var idStr = equipData.Get("EquipId").GetString();
                var dbItem = BaseRefDataSingleton<RefEquipList, EquipData>.Instance.Get(int.Parse(idStr));
                if (dbItem != null)
                {
                    var mPrefab = Resources.Load<GameObject>("Model/" + dbItem.ModeName + "_L");
                    if (mPrefab == null)
                        return;
                    mPrefab = GameObject.Instantiate(mPrefab);
                    mPrefab.SetActive(true);
                    var myparent = new GameObject(dbItem.ModeName);
                    myparent.transform.SetParent(modelRenderer.Model.transform.parent);
                    // SubWeapon slots sit to the left of the role model at x -2.1, and every other
                    // weapon slot sits to the right at x 2.1.
                    if (indexName.StartsWith(EquipType.SubWeapon.ToString()))
                    {
                        myparent.transform.localPosition = new Vector3(-2.1f, 0.5f, 0);
                    }
                    else
                    {
                        myparent.transform.localPosition = new Vector3(2.1f, 0.5f, 0);
                    }
                    myparent.transform.localEulerAngles = Vector3.zero;
                    myparent.transform.localScale = modelRenderer.Model.transform.localScale;
                    // The holder copies the role model's scale and gets a FlockEntity set to the
                    // model's transform, so modelRenderer.Model has to exist at this point.
                    myparent.AddComponent<FlockEntity>().Set(modelRenderer.Model.transform);
                    m_dicWeapons[indexName] = myparent;
                    mPrefab.transform.SetParent(myparent.transform);
                    // Passing true includes inactive children, so the whole prefab lands on layer
                    // 5.
                    foreach (var item in mPrefab.GetComponentsInChildren<Transform>(true))
                    {
                        item.gameObject.layer = 5;
                    }
                    mPrefab.transform.localPosition = Vector3.zero;
                    mPrefab.transform.localScale = Vector3.one * 0.6f;
                    mPrefab.transform.localEulerAngles = new Vector3(0f, 90f, 90f);
                }
            }
        }
    }

    /// <summary>
    /// 显示个人模型
    /// </summary>
    private void ShowRoleModel(bool refresh = false)
    {
        // When a model is already shown, an unchanged name returns early. A changed name first
        // calls WndNewMain.ShowUIModel(true) and then loads the new model.
        if (modelRenderer.Model != null)
        {
            var modelName = GameDataManager.GetRoleModeName();
            if (curModel == modelName)
            {
                return;
            }
            curModel = modelName;
            BaseWndSingleton<WndNewMain, WndNewMainMono>.Instance.ShowUIModel(true);
        }
        else
        {
            curModel = GameDataManager.GetRoleModeName();
        }

        BaseMgrSingleton<MgrModel>.Instance.GetModelObj(string.Format("Model/{0}", curModel), (item) =>
        {
            // The loaded object is copied before use, and the renderer receives only the copy.
            var copy = GameObject.Instantiate(item.obj);
            modelRenderer.SetModel(copy, 5f, 1.3f, -0.1f, 5f);
            modelRenderer.RandomIdle(1, 6);
        });
    }

    public void RefreshRedDot(bool ignoreNewEquipFlag = false)
    {
        // When the flag is not ignored, a non-empty NewEquipFlag shows "New". Otherwise the dot
        // shows the upgrade count, or an empty string at zero; with canUpgrade 3 and no flag, it
        // shows "3".
        Messenger<string>.Broadcast("RefreshRedDot_EQUIP", (ignoreNewEquipFlag ? (canUpgrade > 0 ? canUpgrade.ToString() : string.Empty) : string.IsNullOrEmpty(GameDataManager.NewEquipFlag) ? (canUpgrade > 0 ? canUpgrade.ToString() : string.Empty) : "New"));
    }

    public void ClearNewEquipFlag()
    {
        // Hides the new marker on every pooled cell and clears the stored flag, so the dot falls
        // back to the upgrade count.
        for (int i = 0; i < mono.lstItem.Count; i++)
        {
            var wndItemBag = mono.lstItem[i];
            if (wndItemBag)
                CommonFunction.SetObjActive(wndItemBag.goCanUse, false);
        }
        CommonFunction.ClearNewEquipFlag();
        RefreshRedDot(false);
    }

    public int Hp { get; private set; }
    public int Atk { get; private set; }
    private void RefreshCurrency()
    {
        RefreshEquipGrid();
    }

    private int def;
    private float damageReduction;

    /// <summary>
    /// With refresh, recomputes the totals from every slot view after SetData refills each view
    /// from the parsed stores; without refresh, it only formats the stored values.
    /// </summary>
    private string GetAttrStr(bool refresh = false)
    {
        if (refresh)
        {
            Hp = PlayerPrivateData.BaseHealth;//人物基础HP
            Atk = 0;
            def = 0;
            damageReduction = 0;
            float attrUp = 0;//属性加成
            float atkUp = 0;//攻击加成
            foreach (var item in m_dic)
            {
                item.Value.SetData(item.Key, _playerEquips, _playerEquipData);
                if (item.Value.Info != null)
                {
                    if (item.Value.Info.CanUpgrade)
                        canUpgrade++;
                    Hp += item.Value.Info.Hp;
                    Atk += item.Value.Info.Attack;
                    def += item.Value.Info.Defense;
                    foreach (var x in item.Value.Info.Effects)
                    {
                        var effectData = BaseRefDataSingleton<RefEquipEffectList, EquipEffectData>.Instance.Get(x);
                        if (effectData != null)
                        {
                            if (effectData.Type == 2)
                            {
                                attrUp += effectData.Value.ToInt() * 0.01f;
                            }
                            else if (effectData.Type == 3)
                            {
                                atkUp += effectData.Value.ToInt() * 0.01f;
                            }
                            else if (effectData.Type == 6)
                            {
                                damageReduction += effectData.Value.ToFloat();
                            }
                        }
                    }
                }
            }
            // Percent effects are summed and applied once. Type 2 effects with Value 10 and 5 give
            // attrUp 0.15, so a summed Hp of 1000 becomes floor(1000 × 1.15) = 1150. Type 3 scales
            // Atk the same way, and type 6 adds its float Value to damageReduction unscaled.
            Hp = Mathf.FloorToInt(Hp * (1 + attrUp));
            Atk = Mathf.FloorToInt(Atk * (1 + atkUp));
        }

        var sb = new StringBuilder();
        sb.Append(BaseRefDataSingleton<RefLanguageList, LanguageData>.Instance.GetNewLanguage(1301, Atk));
        sb.Append("  ");
        sb.Append(BaseRefDataSingleton<RefLanguageList, LanguageData>.Instance.GetNewLanguage(1302, Hp));
        sb.Append("  ");
        sb.Append(BaseRefDataSingleton<RefLanguageList, LanguageData>.Instance.GetNewLanguage(1306, damageReduction));
        // Every "+" in the joined localized text becomes ": ".
        return sb.ToString().Replace("+", ": ");
    }
}
