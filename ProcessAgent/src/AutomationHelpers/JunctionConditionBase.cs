using System.Collections.Generic;

namespace ProcessAgent.AutomationHelpers
{
    ///<summary>
    /// Represents a base class for junction conditions.
    ///</summary>
    ///<remarks>
    /// A junction condition is a type of condition that combines multiple child conditions using logical operations.
    ///</remarks>
    public abstract class JunctionConditionBase : ConditionBase
    {
        ///<summary>
        /// Initializes a new instance of the JunctionConditionBase class.
        ///</summary>
        protected JunctionConditionBase()
        {
            // The list is created once and Conditions has no setter, so subclasses fill it in
            // place. Callers can still add or remove children through the returned list.
            Conditions = new List<ConditionBase>();
        }
        ///<summary>
        /// Gets the conditions for the junction.
        ///</summary>
        ///<value>
        /// The conditions for the junction.
        ///</value>
        public List<ConditionBase> Conditions { get; }
        ///<summary>
        /// Gets the number of child conditions in the junction.
        ///</summary>
        ///<value>
        /// The number of child conditions in the junction.
        ///</value>
        public int ChildCount => Conditions.Count;
    }
}
