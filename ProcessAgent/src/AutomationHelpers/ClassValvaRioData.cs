/*
 * Holds a block selector and its additional settings together as one pair of public fields.
 */
using ProcessAgent.AutomationHelpers;

namespace ProcessAgent.AutomationHelpers
{
    public class ClassValvaRioData
    {
        public BlockSelector Selector;
        public BlockAdditional Additional;
    }
}
