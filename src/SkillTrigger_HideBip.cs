/*
 * Shows or hides named transforms in the owner's model. The name list is parsed once at
 * construction, and Start sets the active state of every transform whose name matches.
 */
using UnityEngine;

public class SkillTrigger_HideBip : SkillTrigger.SkillTriggerBase
{
    private string[] _bipNames;

    private bool _active;

    public SkillTrigger_HideBip(int index, SubSkillBase subSkillBase, SkillTrigger.SkillTriggerConditionBase condition, string bipNames, bool active) : base(index, subSkillBase, condition)
    {
        _bipNames = ValueParseTool.ToStrs(bipNames);
        _active = active;
    }

    public override void Start()
    {
        base.Start();
        // Passing true includes inactive children, so the trigger can also show again transforms
        // that were hidden earlier.
        Transform[] transforms = _subSkill.Ctrl.modelEntity.GetComponentsInChildren<Transform>(true);
        int trlen = transforms.Length;
        int hideCount = _bipNames.Length;
        for (int i = 0; i < trlen; i++)
        {
            for (int j = 0; j < hideCount; j++)
            {
                // Every transform whose name equals any listed name is switched, so transforms
                // that share a name are all affected.
                if (transforms[i].name.Equals(_bipNames[j]))
                {
                    transforms[i].gameObject.SetActive(_active);
                }
            }
        }
    }

    public override void End()
    {
        base.End();
    }
}
