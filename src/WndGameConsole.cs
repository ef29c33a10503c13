/*
 * Drives the battle HUD through the text and slider widgets on its mono; gold and level live only
 * in their texts and are parsed back when read. Experience is the slider value from 0 to 1, and
 * every full bar raises the level and sets IsLevelUp.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 战斗界面上的金币、等级、经验条、关卡名和警告
/// </summary>
public class WndGameConsole : BaseWndSingleton<WndGameConsole, WndGameConsoleMono>
{
    /// <summary>
    /// 本局金币，就是金币文字上的数（存档恢复时只写文字）
    /// </summary>
    public int gold
    {
        // Unparseable text reads as 0, since TryParse leaves 0.
        get { int value; int.TryParse(mono.txtGold.text, out value); return value; }
        set { CommonFunction.SetText(mono.txtGold, value.ToString()); }
    }
    /// <summary>
    /// 本局等级，就是等级文字 "Lv.N" 上的数，没有时为 1
    /// </summary>
    public int Level
    {
        // Example: "Lv.7" reads as 7; text without a number reads as 1.
        get { int value; return int.TryParse(mono.Level.text.Replace("Lv.", ""), out value) ? value : 1; }
        set { CommonFunction.SetText(mono.Level, "Lv." + value); }
    }
    /// <summary>
    /// 经验条满过，等待选技能
    /// </summary>
    public bool IsLevelUp;

    public override void OnInit(WndGameConsoleMono _mono)
    {
        base.OnInit(_mono);
        // The window opens as soon as it is initialized.
        OnOpen();
    }

    /// <summary>
    /// 加金币（飞到金币图标的表现是美术，这里直接加）
    /// </summary>
    public void AddGold(RewardType type, Vector3 pos, int count, float speed)
    {
        // Goes through the gold property, which parses the current text and writes the sum back.
        gold += count;
        CommonFunction.SetText(mono.txtGold, gold.ToString());
    }

    /// <summary>
    /// 经验条加 percent，满 1 时升一级
    /// </summary>
    public void SetSlider(float percent)
    {
        // Example: slider 0.8 plus 0.5 gives 1.3, which raises the level by one and leaves 0.3.
        SetAbsSlider(mono.slider.value + percent, 0);
    }

    /// <summary>
    /// 经验条设为 value，每满 1 升一级
    /// </summary>
    public void SetAbsSlider(float value, int levelId)
    {
        // Several levels can be gained at once: 2.4 raises the level twice and leaves 0.4.
        while (value >= 1f)
        {
            value -= 1f;
            Level++;
            // This class only sets the flag to true here and never clears it.
            IsLevelUp = true;
        }
        mono.slider.value = value;
        CommonFunction.SetText(mono.Level, "Lv." + Level);
    }

    public void SetLevelText(int levelId)
    {
        LevelData level = RefLevelList.Instance.Get(levelId);
        // Falls back to the raw id when the level table has no entry.
        CommonFunction.SetText(mono.txtLevel, level != null ? level.Name : levelId.ToString());
    }

    public void SetEndlessLevelText(int wave)
    {
        CommonFunction.SetText(mono.txtLevel, wave.ToString());
    }

    public void ShowWarning(bool show, string text = "")
    {
        CommonFunction.SetObjActive(mono.goWarning, show);
        CommonFunction.SetText(mono.txtWarning, text);
    }
}

public class WndGameConsoleMono : BaseMono
{
    public TextMeshProUGUI Level;
    public TextMeshProUGUI txtGold;
    public TextMeshProUGUI txtLevel;
    public TextMeshProUGUI txtWarning;
    public GameObject goWarning;
    public Slider slider;
    public Transform transGold;
}
