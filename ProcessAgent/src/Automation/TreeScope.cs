/*
 * Tree search scopes as bit values; Subtree is 7, the sum of Element, Children and Descendants.
 */
namespace ProcessAgent.Automation
{
    public enum TreeScope
    {
        Element = 1,

        Children = 2,

        Descendants = 4,

        Subtree = 7,

        Parent = 8,

        Ancestors = 16
    }
}
