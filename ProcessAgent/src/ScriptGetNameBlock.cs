/*
 * Maps a <GetNameBlock> root whose ID and Full child elements are both kept as raw strings.
 */
using System.Xml.Serialization;

namespace ProcessAgent
{
    [XmlRoot("GetNameBlock")]
    public class ScriptGetNameBlock
    {
        [XmlElement("ID")]
        public string ID { get; set; }

        [XmlElement("Full")]
        public string Full { get; set; }
    }
}
