/*
 * Runs the endless mode's skill picks. OnOpen sets how many picks remain, shows the panel,
 * switches the mode to Start and offers a set of passives; each button calls Choose, which teaches
 * the passive to the local player, appends it to the saved choice record and offers again until
 * none remain. The last pick hides the panel and switches the mode to MissionStart.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 无尽模式的技能选择：打开时战斗停下，每次给三个被动，选中的学会并记入存档；选完 count 次后继续
/// </summary>
public class NineSkillsPanel : MonoBehaviour
{
    public PassiveData[] Options = new PassiveData[0];
    public Button[] btnOptions;
    private int _left;

    private void Awake()
    {
        for (int i = 0; i < btnOptions.Length; i++)
        {
            // Copies the loop variable so each button keeps its own index.
            int index = i;
            CommonFunction.SetButtonClick(btnOptions[i], () => Choose(index));
        }
    }

    public void OnOpen(int count)
    {
        // Zero or fewer picks leaves the panel closed and the mode unchanged.
        if (count <= 0)
        {
            return;
        }
        _left = count;
        gameObject.SetActive(true);
        GameModeManager.Instance.GameMode.SetModeState(GameModeBase.ModeState.Start);
        Offer();
    }

    private void Offer()
    {
        // An empty count dictionary is passed on each offer.
        Dictionary<int, int> counts = new Dictionary<int, int>();
        Options = RefPassiveDataList.Instance.GetRandomPassives(counts);
        Debug.Log("Choose a skill: " + string.Join(", ", System.Array.ConvertAll(Options, p => p.Id)));
    }

    public void Choose(int index)
    {
        PassiveData passive = Options[index];
        PlayerCtrl.LocalPlayerInstance.SkillComponent.AddSkill(passive.Id, true);
        // An empty record starts fresh; otherwise the saved JSON is read back.
        SkillChooseData chosen = string.IsNullOrEmpty(GameDataManager.EndlessHaveChoosen) ? new SkillChooseData() : JsonUtility.FromJson<SkillChooseData>(GameDataManager.EndlessHaveChoosen);
        // Ids are joined by '|', e.g. "a" then "a|b".
        chosen.Passives = string.IsNullOrEmpty(chosen.Passives) ? passive.Id : chosen.Passives + "|" + passive.Id;
        chosen.Level++;
        GameDataManager.EndlessHaveChoosen = JsonUtility.ToJson(chosen);
        _left--;
        if (_left > 0)
        {
            Offer();
            return;
        }
        gameObject.SetActive(false);
        GameModeManager.Instance.GameMode.SetModeState(GameModeBase.ModeState.MissionStart);
    }
}
