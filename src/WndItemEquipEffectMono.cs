/*
 * Shows one equipment effect as its description text plus, for type 1 effects, the icon of the
 * linked passive; a null effect hides the row.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// 装备之魂 带图魂看
/// </summary>
public class WndItemEquipEffectMono : MonoBehaviour
{
    public Image Icon;
    public TextMeshProUGUI Text;

    public void SetData(EquipEffectData data)
    {
        if (data == null)
        {
            gameObject.SetActive(false);
            return;
        }
        if (data.Type == 1)
        {
            var passive = BaseRefDataSingleton<RefPassiveDataList, PassiveData>.Instance.Get(data.Value);
            if (passive != null)
            {
                // When no passive row is found, the icon still shows with its previous sprite.
                Icon.sprite = CommonFunction.loadSprite(passive.Icon_Id);
            }
            Icon.gameObject.SetActive(true);
        }
        else
        {
            Icon.gameObject.SetActive(false);
        }
        Text.text = data.GetDesc();
        gameObject.SetActive(true);
    }
}
