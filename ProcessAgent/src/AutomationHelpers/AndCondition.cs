using System.Collections.Generic;
using System.Linq;

namespace ProcessAgent.AutomationHelpers
{
    ///<summary>
    /// Condition that combines its child conditions with AND.
    ///</summary>
    public class AndCondition : JunctionConditionBase
    {
        ///<summary>
        /// Initializes a new instance of the AndCondition class.
        ///</summary>
        ///<param name="condition1">The first condition.</param>
        ///<param name="condition2">The second condition.</param>
        public AndCondition(ConditionBase condition1, ConditionBase condition2)
            : this(new ConditionBase[] { condition1, condition2 })
        { }
        ///<summary>
        /// Initializes a new instance of the AndCondition class.
        ///</summary>
        ///<param name="conditions">The conditions.</param>
        public AndCondition(IEnumerable<ConditionBase> conditions)
        {
            // Children are appended in the given order into this condition's own list, so later
            // additions to the source collection do not reach it.
            Conditions.AddRange(conditions);
        }
        ///<summary>
        /// Returns a string representation of the AndCondition object.
        ///</summary>
        ///<returns>A string representing the conditions of the AndCondition object.</returns>
        public override string ToString()
        {
            // Prints, for example, "(BOOL: True AND BOOL: False)"; with no children it prints
            // "()".
            string conditions = string.Join(" AND ", Conditions.Select(c => c.ToString()));
            return "(" + conditions + ")";
        }
    }
}
