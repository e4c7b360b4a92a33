namespace ProcessAgent.AutomationHelpers
{
    ///<summary>
    /// Base condition, a node in an expression tree.
    ///</summary>
    public abstract class ConditionBase
    {
        ///<summary>
        /// Creates an AndCondition object by combining the current condition with a new condition using the "And" operation.
        ///</summary>
        ///<param name="newCondition">The new condition to combine with the current condition.</param>
        ///<returns>An AndCondition object representing the combined condition.</returns>
        public AndCondition And(ConditionBase newCondition)
        {
            // Chaining flattens: a.And(b).And(c) gives one AndCondition with three children, not
            // nested ones. A new list is built, so the existing AndCondition keeps its children
            // unchanged.
            if (this is AndCondition andCondition)
            {
                // Combine conditions into one AndCondition
                var andList = new System.Collections.Generic.List<ConditionBase>(andCondition.ChildCount + 1);
                andList.AddRange(andCondition.Conditions);
                andList.Add(newCondition);
                return new AndCondition(andList);
            }
            else
            {
                // Any other condition, including an OrCondition, becomes the first of two
                // children.
                return new AndCondition(this, newCondition);
            }
        }
        ///<summary>
        /// Performs a logical OR operation between the current condition and a new condition.
        ///</summary>
        ///<param name="newCondition">The new condition to perform the OR operation with.</param>
        ///<returns>An OrCondition object representing the logical OR operation between the current condition and the new condition.</returns>
        public OrCondition Or(ConditionBase newCondition)
        {
            // Same flattening for OR: chained Or calls give a single OrCondition whose children
            // keep their call order.
            if (this is OrCondition orCondition)
            {
                // Combine conditions into one OrCondition
                var orList = new System.Collections.Generic.List<ConditionBase>(orCondition.ChildCount + 1);
                orList.AddRange(orCondition.Conditions);
                orList.Add(newCondition);
                return new OrCondition(orList);
            }
            else
            {
                return new OrCondition(this, newCondition);
            }
        }
        ///<summary>
        /// Returns a new NotCondition that represents the negation of the current condition.
        ///</summary>
        public NotCondition Not()
        {
            // There is no simplification, so calling Not().Not() nests two NotConditions.
            return new NotCondition(this);
        }
    }
}
