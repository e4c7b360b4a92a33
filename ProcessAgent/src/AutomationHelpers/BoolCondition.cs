namespace ProcessAgent.AutomationHelpers
{
    ///<summary>
    /// Represents a condition that evaluates a boolean value.
    ///</summary>
    ///<remarks>
    /// This class is used to represent a condition that evaluates a boolean value. It can be used in expressions and conditional statements.
    ///</remarks>
    public class BoolCondition : ConditionBase
    {
        ///<summary>
        /// Initializes a new instance of the BoolCondition class.
        ///</summary>
        ///<param name="booleanValue">The boolean value for the condition.</param>
        public BoolCondition(bool booleanValue)
        {
            BooleanValue = booleanValue;
        }
        ///<summary>
        /// Gets a value indicating whether the BoolCondition represents a true condition.
        ///</summary>
        public bool BooleanValue { get; }
        ///<summary>
        /// Returns a string representation of the boolean condition.
        ///</summary>
        ///<returns>A string representation of the boolean condition.</returns>
        public override string ToString()
        {
            // Gives "BOOL: True" or "BOOL: False", using bool's own capitalized text.
            return string.Format("BOOL: {0}", BooleanValue);
        }
    }
}
