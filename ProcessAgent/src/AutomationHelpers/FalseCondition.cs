namespace ProcessAgent.AutomationHelpers
{
    ///<summary>
    /// Represents a condition that evaluates to false.
    ///</summary>
    public class FalseCondition : BoolCondition
    {
        ///<summary>
        /// Initializes a new instance of the FalseCondition class.
        ///</summary>
        public FalseCondition() : base(false) { }
    }
}
