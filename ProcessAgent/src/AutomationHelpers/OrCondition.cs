/*
 * Combines conditions as alternatives in the inherited Conditions list, and the two-argument
 * constructor funnels into the sequence one.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ProcessAgent.AutomationHelpers
{
    public class OrCondition : JunctionConditionBase
    {
        public OrCondition(ConditionBase condition1, ConditionBase condition2)
            : this(new ConditionBase[]{ condition1, condition2})
        {
        }

        public OrCondition(IEnumerable<ConditionBase> conditions)
        {
            Conditions.AddRange(conditions);
        }

        public override string ToString()
        {
            // Example: conditions a and b give "(a OR b)", while an empty list gives "()".
            string str = string.Join(" OR ", Conditions.Select(c => c.ToString()));
            return "(" + str + ")";
        }
    }
}
