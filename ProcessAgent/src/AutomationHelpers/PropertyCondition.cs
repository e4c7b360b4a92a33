/*
 * Pairs an integer property identifier with a value to match, plus flags that the shorter
 * constructor sets to None.
 */
namespace ProcessAgent.AutomationHelpers
{
    public class PropertyCondition : ConditionBase
    {
        public PropertyCondition(int property, object value)
            : this(property, value, PropertyConditionFlags.None)
        {
        }

        public PropertyCondition(int property, object value, PropertyConditionFlags propertyConditionFlags)
        {
            Property = property;
            Value = value;
            PropertyConditionFlags = propertyConditionFlags;
        }

        public int Property { get; }

        /// <summary>
        /// Only code inside the class can set this, and here only the constructor assigns it.
        /// </summary>
        public PropertyConditionFlags PropertyConditionFlags { get; private set; }

        public object Value { get; }

        public override string ToString()
        {
            // Prints the raw number rather than a name, so a condition on 30005 shows as "30005:
            // value".
            return $"{Property}: {Value}";
        }
    }
}
