/*
 * Holds the block ID of one breakpoint, taken from the BlockID attribute.
 */
using System.Xml.Serialization;

namespace ProcessAgent
{
    public class BlockBreakpoint
    {
        [XmlAttribute("BlockID")]
        public string BlockID { get; set; }
    }
}
