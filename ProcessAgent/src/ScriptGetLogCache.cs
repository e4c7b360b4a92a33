/*
 * Maps a <GetLogCache> root with an isjson child kept as raw text, not parsed to bool, and a Var
 * child read as BlockVar.
 */
using System.Xml.Serialization;

namespace ProcessAgent
{
    [XmlRoot("GetLogCache")]
    public class ScriptGetLogCache
    {
        [XmlElement("isjson")]
        public string isjson { get; set; }

        [XmlElement("Var")]
        public BlockVar Var { get; set; }
    }
}
