/*
 * AI condition that fails until the parsed number of seconds has elapsed. After that it keeps
 * passing, because the countdown is never reset.
 */
using AI;

public class ConditionWaitMoment : ConditionBase
{
    private float waitTm;

    public ConditionWaitMoment(string param)
        : base(param)
    {
        waitTm = ValueParseTool.ToFloat(param);
    }

    public override bool CheckCondition(CharacterBaseCtrl ctrl)
    {
        if (waitTm > 0)
        {
            waitTm -= UnityEngine.Time.deltaTime;
            return false;
        }

        return true;
    }
}
