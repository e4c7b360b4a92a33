/*
 * Maps a <Container> root element to one DiagramName string.
 */
using System.Xml.Serialization;

namespace ProcessAgent
{
    [XmlRoot("Container")]
    public class ScriptContainer
    {
        [XmlElement("DiagramName")]
        public string DiagramName { get; set; }
    }
}
