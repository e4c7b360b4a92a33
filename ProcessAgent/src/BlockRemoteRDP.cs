/*
 * Maps the RemoteRDP element of a selector to its single Name attribute.
 */
using System.Xml.Serialization;

namespace ProcessAgent
{
    // <RemoteRDP Name="Тестовый стенд" />
    public class BlockRemoteRDP
    {
        [XmlAttribute("Name")]
        public string Name { get; set; }
    }
}
