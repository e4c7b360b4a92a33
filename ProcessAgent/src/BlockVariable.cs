/*
 * Maps the Variable element of a selector to its single Value attribute, kept as an unparsed
 * string.
 */
using System.Xml.Serialization;

namespace ProcessAgent
{
    // <Variable Value="Variable[0].Tag.Value"/>
    [XmlRoot("Variable")]
    public class BlockVariable
    {
        [XmlAttribute("Value")]
        public string Value { get; set; }
    }
}
