/*
 * Property condition options, where zero means none and one requests case-insensitive comparison.
 */
namespace ProcessAgent.AutomationHelpers
{
    public enum PropertyConditionFlags
    {
        None = 0,
        IgnoreCase = 1
    }
}
