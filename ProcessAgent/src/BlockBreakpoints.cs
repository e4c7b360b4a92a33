/*
 * Collects breakpoint entries as repeated <breakpoint> elements with no wrapper element.
 */
using System.Xml.Serialization;

namespace ProcessAgent
{
    public class BlockBreakpoints
    {
        [XmlElement("breakpoint")]
        public BlockBreakpoint[] Breakpoint { get; set; }
    }
}
