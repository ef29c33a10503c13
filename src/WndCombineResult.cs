/*
 * Shows the outcome of combining equipment: three copies of the consumed item, the resulting item
 * with its effect, and a before-and-after view of one stat. Effect rows are collected once in
 * OnInit, including inactive ones. Show fills them from the new item's effect list before opening
 * the window. Tapping the mask closes it.
 */
using System.Collections.Generic;
using UnityEngine;

public class WndCombineResult : BaseWndSingleton<WndCombineResult, WndCombineResultMono> {
    private WndItemEquipEffectMono[] equipEffects;

    public override void OnInit(WndCombineResultMono _mono) {
        base.OnInit(_mono);
        CommonFunction.SetButtonClick(mono.goMask, delegate {
            OnClose();
        });
        equipEffects = mono.goAttr.GetComponentsInChildren<WndItemEquipEffectMono>(includeInactive: true);
    }

    public override void OnDestroy() {
        base.OnDestroy();
    }

    public void Show(EquipInfo usedEquip, EquipInfo newEquip) {
        mono.itemUsed1.SetEquipData(usedEquip.Data);
        mono.itemUsed2.SetEquipData(usedEquip.Data);
        mono.itemUsed3.SetEquipData(usedEquip.Data);
        mono.itemResult.SetEquipData(newEquip.Data, isEmptyData: false);
        mono.itemResult.AttachFx();
        mono.itemOld.SetEquipData(usedEquip.Data);
        mono.itemNew.SetEquipData(newEquip.Data);
        List<EquipEffectData> effectData = newEquip.GetEffectData();
        // Rows beyond the new item's effect count receive null.
        for (int i = 0; i < equipEffects.Length; i++) {
            equipEffects[i].SetData((i < effectData.Count) ? effectData[i] : null);
        }
        int attrTextId = 0;
        int oldValue = 0;
        int newValue = 0;
        // The stat shown is the first base stat above zero on the new item, checked in the order
        // attack, HP, speed, gold, defense. The compared values come from the two EquipInfo
        // objects. If no stat is above zero, the text id stays 0 and both values read 0.
        if (newEquip.Data.Attack > 0) {
            attrTextId = 1301;
            oldValue = usedEquip.Attack;
            newValue = newEquip.Attack;
        } else
        if (newEquip.Data.Hp > 0) {
            attrTextId = 1302;
            oldValue = usedEquip.Hp;
            newValue = newEquip.Hp;
        } else
        if (newEquip.Data.Speed > 0) {
            attrTextId = 1303;
            oldValue = usedEquip.Speed;
            newValue = newEquip.Speed;
        } else
        if (newEquip.Data.Gold > 0) {
            attrTextId = 1304;
            oldValue = usedEquip.Gold;
            newValue = newEquip.Gold;
        } else
        if (newEquip.Data.Defense > 0) {
            attrTextId = 1305;
            oldValue = usedEquip.Defense;
            newValue = newEquip.Defense;
        }
        // The plus sign is removed from the label text.
        CommonFunction.SetText(mono.txtAttr, RefLanguageList.Instance.GetNewLanguage(attrTextId, string.Empty).Replace("+", ""));
        CommonFunction.SetText(mono.txtValueOld, oldValue.ToString());
        CommonFunction.SetText(mono.txtValueNew, newValue.ToString());
        CommonFunction.SetText(mono.txtDetail, RefLanguageList.Instance.GetNewLanguage(2065));
        OnOpen();
    }
}
