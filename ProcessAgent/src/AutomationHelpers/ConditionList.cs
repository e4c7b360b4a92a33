using System.Collections.Generic;

namespace ProcessAgent.AutomationHelpers
{
    ///<summary>
    /// Collection of conditions.
    ///</summary>
    ///<remarks>
    /// The ConditionList class represents a collection of conditions that can be used to define complex logical expressions.
    /// This class inherits from the List class, allowing for easy management and manipulation of the conditions.
    ///</remarks>
    public class ConditionList : List<ConditionBase>
    {
        ///<summary>
        /// Initializes a new instance of the ConditionList class.
        ///</summary>
        ///<param name="conditions">An array of ConditionBase objects representing the conditions to be added to the list.</param>
        public ConditionList(params ConditionBase[] conditions)
        {
            // Conditions are added in argument order; with no arguments the list is empty, and a
            // null array makes AddRange throw ArgumentNullException.
            AddRange(conditions);
        }
    }
}
