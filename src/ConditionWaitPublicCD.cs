/*
 * AI condition that passes the "|"-separated cooldowns to the skill component on the first check
 * only. After that it passes whenever the shared public cooldown is ready.
 */
using AI;

public class ConditionWaitPublicCD : ConditionBase
{
    private float[] cdArray = new float[0];

    public ConditionWaitPublicCD(string param)
        : base(param)
    {
        cdArray = ValueParseTool.ToFloats(param, '|');
    }

    public override bool CheckCondition(CharacterBaseCtrl ctrl)
    {
        if (!ctrl.SkillComponent.HasInitPubCD)
        {
            ctrl.SkillComponent.InitPublicCD(cdArray);
        }

        return ctrl.SkillComponent.IsPublicCDReady();
    }
}
