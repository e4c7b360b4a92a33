/*
 * Wraps one condition as its negation; ToString renders it as NOT (inner), and a null inner prints
 * as empty parentheses.
 */
namespace ProcessAgent.AutomationHelpers
{
    public class NotCondition : ConditionBase
    {
        public ConditionBase Condition { get; }

        public NotCondition(ConditionBase condition)
        {
            Condition = condition;
        }

        public override string ToString()
        {
            return string.Format("NOT ({0})", Condition);
        }
    }
}
