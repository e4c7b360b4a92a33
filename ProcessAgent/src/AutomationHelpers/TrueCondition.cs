namespace ProcessAgent.AutomationHelpers
{
    ///<summary>
    /// Represents a condition that is always true.
    ///</summary>
    public class TrueCondition : BoolCondition
    {
        ///<summary>
        /// Initializes a new instance of the TrueCondition class.
        ///</summary>
        public TrueCondition() : base(true) { }
    }
}
