/*
 * Static helpers shared across the game, covering save-data edits, reward granting and
 * null-tolerant UI setters. Save-data edits parse a JSON or delimited string from GameDataManager,
 * change it and write it back. AddNewReward sends each reward type either to a currency counter or
 * to a new equipment entry. Rewards and diamond spending both end by broadcasting
 * "RefreshCurrency" through Messenger so open views can redraw. New equipment ids come from
 * GetRandomString2 and are recorded in NewEquipFlag, where CheckNewEquipFlag finds them until
 * ClearNewEquipFlag empties it.
 */
using System;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 通用函数
/// </summary>
public static class CommonFunction
{
    /// <summary>
    /// 新装备存入 PlayerEquipData：键是装备实例 id，值含 Id、配置 EquipId 和等级 EquipLvl
    /// </summary>
    public static void AddNewEquip(string id, string equipId)
    {
        // The whole equipment record is parsed, extended and serialized again; nothing is stored
        // until the final assignment, so a failure in between leaves the saved string unchanged.
        JsonValue equipData = JsonUtilityPlus.ToObject(GameDataManager.PlayerEquipData);
        JsonValue equip = JsonValue.Object();
        equip.Add("Id", id);
        equip.Add("EquipId", equipId);
        // New equipment always starts at level 1, the factor EquipInfo multiplies its base stats
        // by.
        equip.Add("EquipLvl", 1);
        equipData.Add(id, equip);
        GameDataManager.PlayerEquipData = JsonUtilityPlus.ToString(equipData);
    }

    /// <summary>
    /// 时间戳（秒）
    /// </summary>
    public static long GetLongTime(DateTime time)
    {
        // DateTimeOffset treats a Utc-kind DateTime as offset zero and any other kind as local
        // time, so the seconds depend on the Kind of the value passed in.
        return new DateTimeOffset(time).ToUnixTimeSeconds();
    }

    /// <summary>
    /// 随机的字母数字串
    /// </summary>
    public static string GetRandomString2(int length)
    {
        // 62 characters, so an 8-character id as made by AddNewReward has 62 to the eighth power
        // possible values.
        const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < length; i++)
        {
            sb.Append(chars[RandomTool.Range(0, chars.Length)]);
        }
        return sb.ToString();
    }

    /// <summary>
    /// 设备语言：简体中文 "Chinese"，繁体中文 "Chinese2"，其余 "English"
    /// </summary>
    public static string GetDeviceLanguage()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseSimplified:
                return "Chinese";
            case SystemLanguage.ChineseTraditional:
                return "Chinese2";
            default:
                return "English";
        }
    }

    /// <summary>
    /// 钻石换金币的比率
    /// </summary>
    public static float Diamond2Gold = 10f;

    public static Color colorRed = new Color(1f, 0.2f, 0.2f);

    /// <summary>
    /// 日期编码 yyyyMMdd，和登录日期 SystemLoginDate 同一编码
    /// </summary>
    public static int GetIntTime(DateTime time)
    {
        // Eight digits fit in an int, and because year, month and day run from most to least
        // significant, comparing two codes as integers matches comparing the dates.
        return int.Parse(time.ToString("yyyyMMdd"));
    }

    /// <summary>
    /// 发放奖励：货币、钥匙加到存档，装备作为新装备加入并记入新装备标记
    /// </summary>
    public static void AddNewReward(RewardData reward)
    {
        // The cast maps the stored int onto RewardType; every value not listed here, including
        // unknown ones, is treated as equipment.
        switch ((RewardType)reward.RewardType)
        {
            case RewardType.Gold:
                GameDataManager.PlayerCurrencyGD += reward.RewardParam.ToInt();
                break;
            case RewardType.Diamond:
                GameDataManager.PlayerCurrencyCT += reward.RewardParam.ToInt();
                break;
            case RewardType.Key_1:
                GameDataManager.ChestKey_1 += reward.RewardParam.ToInt();
                break;
            case RewardType.Key_2:
                GameDataManager.ChestKey_2 += reward.RewardParam.ToInt();
                break;
            default:
                string id = GetRandomString2(8);
                // For equipment, RewardParam is split on '_' and only the first number is kept as
                // the equipment config id.
                AddNewEquip(id, reward.RewardParam.ToInts('_')[0].ToString());
                // Each new id is appended with a trailing '|', so the flag string gains one entry
                // per granted item.
                GameDataManager.NewEquipFlag += id + "|";
                break;
        }
        // Broadcast after every reward, including equipment, so listeners refresh even when no
        // currency changed.
        Messenger.Broadcast("RefreshCurrency");
    }

    public static bool CheckNewEquipFlag(string id)
    {
        // True when id appears among the entries ToStrs splits NewEquipFlag into.
        return Array.IndexOf(GameDataManager.NewEquipFlag.ToStrs(), id) >= 0;
    }

    public static void ClearNewEquipFlag()
    {
        GameDataManager.NewEquipFlag = "";
    }

    /// <summary>
    /// 花费钻石：够则扣除后回调，不够则提示；isAdd 为真时是加钻石
    /// </summary>
    public static void ProcessingPlayerCT(int cost, bool isAdd, Action callback)
    {
        // Adding skips the balance check entirely; spending needs the balance to cover cost, e.g.
        // 30 diamonds cover a cost of 30 but not 31.
        if (isAdd)
        {
            GameDataManager.PlayerCurrencyCT += cost;
        }
        else if (GameDataManager.PlayerCurrencyCT >= cost)
        {
            GameDataManager.PlayerCurrencyCT -= cost;
        }
        else
        {
            // On a shortfall the balance is untouched and neither the refresh broadcast nor the
            // callback happens, so callers must not assume the callback runs.
            WndNewHint.Instance.Show(1010);
            return;
        }
        Messenger.Broadcast("RefreshCurrency");
        if (callback != null)
        {
            callback();
        }
    }

    public static void SetButtonClick(Button button, Action action)
    {
        // Clearing runtime listeners first makes repeated calls replace the handler instead of
        // stacking duplicates.
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() => action());
    }

    public static void SetButtonClick(Button button, Action<GameObject> action)
    {
        SetButtonClick(button.gameObject, action);
    }

    /// <summary>
    /// 点击对象（用它的 Button，没有则加上）时回调，参数是该对象
    /// </summary>
    public static void SetButtonClick(GameObject go, Action<GameObject> action)
    {
        // Reuses an existing Button or adds one, so any object can be made clickable.
        Button button = go.GetComponent<Button>() ?? go.AddComponent<Button>();
        button.onClick.RemoveAllListeners();
        // The lambda captures go, so the callback always receives the object it was bound on.
        button.onClick.AddListener(() => action(go));
    }

    public static void SetText(TMP_Text text, string value)
    {
        if (text != null)
        {
            text.text = value;
        }
    }

    public static void SetText(TMP_Text text, int languageId, params object[] args)
    {
        // The text is built by RefLanguageList from languageId and the format args, then goes
        // through the null-checked setter.
        SetText(text, RefLanguageList.Instance.GetNewLanguage(languageId, args));
    }

    public static void SetText(Text text, string value)
    {
        if (text != null)
        {
            text.text = value;
        }
    }

    public static void SetColor(TMP_Text text, Color color)
    {
        if (text != null)
        {
            text.color = color;
        }
    }

    public static void SetObjActive(GameObject go, bool active)
    {
        // Null objects are ignored, and SetActive is called only when the state actually differs.
        if (go != null && go.activeSelf != active)
        {
            go.SetActive(active);
        }
    }

    public static void SetObjActive(Component component, bool active)
    {
        if (component != null)
        {
            SetObjActive(component.gameObject, active);
        }
    }

    public static void SetEnable(Behaviour behaviour, bool enable)
    {
        if (behaviour != null)
        {
            behaviour.enabled = enable;
        }
    }

    /// <summary>
    /// 图标按名字从 Resources/Icon 读取
    /// </summary>
    public static void SetIcon(Image image, string iconName)
    {
        if (image != null)
        {
            image.sprite = loadSprite(iconName);
            // Enabling after the sprite is assigned makes a hidden Image show the new icon.
            image.enabled = true;
        }
    }

    public static Sprite loadSprite(string iconName)
    {
        // Resources.Load resolves the path inside any Resources folder, so iconName is relative to
        // its Icon subfolder; it returns null when no sprite is there.
        return Resources.Load<Sprite>("Icon/" + iconName);
    }

    /// <summary>
    /// 品质颜色：1 白 2 绿 3 蓝 4 紫 5 橙
    /// </summary>
    public static Color GetQualityColor(int quality)
    {
        // Any quality outside 2 to 5, including 1 and 0, falls through to white.
        switch (quality)
        {
            case 2:
                return Color.green;
            case 3:
                return new Color(0.2f, 0.6f, 1f);
            case 4:
                return new Color(0.7f, 0.3f, 1f);
            case 5:
                return new Color(1f, 0.6f, 0f);
            default:
                return Color.white;
        }
    }

    public static string GetQualityImgName(int quality, bool big)
    {
        // Quality 3 with big set gives "Quality_Big_3"; without it, "Quality_3".
        return (big ? "Quality_Big_" : "Quality_") + quality;
    }

    public static string GetEquipTypeIcon(EquipType type)
    {
        // Concatenating the enum uses its member name, so the icon asset must be named after the
        // EquipType member.
        return "Icon_Type_" + type;
    }

    /// <summary>
    /// 地面上的点：从上方往下打到地面（第 18 层），打不到时高度为 0
    /// </summary>
    public static Vector3 GetGroundPoint(Vector3 pos)
    {
        // The ray starts 50 units above pos and runs 100 down, so only layer-18 ground within 50
        // units above or below pos is found.
        if (Physics.Raycast(new Ray(pos + Vector3.up * 50f, Vector3.down), out RaycastHit hit, 100f, 1 << 18))
        {
            return hit.point;
        }
        // On a miss, x and z are kept and the height drops to 0.
        return new Vector3(pos.x, 0, pos.z);
    }

    /// <summary>
    /// 从 from 看向 to 的水平角度（0 到 360，0 为 z 轴正向，顺时针）
    /// </summary>
    public static float GetAngle_360(Vector3 from, Vector3 to)
    {
        // Atan2 takes x before z so the angle is measured from +z: a target straight along +x
        // gives 90, along -z gives 180, along -x gives -90.
        float angle = Mathf.Atan2(to.x - from.x, to.z - from.z) * Mathf.Rad2Deg;
        // Negative results are shifted by 360, so -90 becomes 270 and the range runs from 0 up to
        // 360.
        return angle < 0 ? angle + 360 : angle;
    }
}
