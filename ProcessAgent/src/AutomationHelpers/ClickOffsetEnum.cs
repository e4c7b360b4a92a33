/*
 * Three click offset choices, center, left and right, numbered 0 to 2 by default.
 */
namespace ProcessAgent.AutomationHelpers
{
    public enum ClickOffsetEnum
    {
        Center,
        Left,
        Right
    }
}
