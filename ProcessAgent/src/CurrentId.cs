/*
 * Wraps one string carried as the <value> child of an <id> root element.
 */
using System.Xml.Serialization;

namespace ProcessAgent
{
    [XmlRoot("id")]
    public class CurrentId
    {
        [XmlElement("value")]
        public string value { get; set; }
    }
}
