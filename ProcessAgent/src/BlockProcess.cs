/*
 * Describes the process a selector targets, with every value as a string attribute.
 * BlockSelector.IsCV tests Mode for exactly "CV", and BlockSelector.Create sets only Name, to
 * "chrome".
 */
using System.Xml.Serialization;

namespace ProcessAgent
{
    // <Process Name="chrome" />
    [XmlRoot("Process")]
    public class BlockProcess
    {
        [XmlAttribute("Name")]
        public string Name { get; set; }

        [XmlAttribute("FullPath")]
        public string FullPath { get; set; }

        [XmlAttribute("Text")]
        public string Text { get; set; }

        [XmlAttribute("Descendant")]
        public string Descendant { get; set; }

        [XmlAttribute("UiPathMode")]
        public string UiPathMode { get; set; }

        [XmlAttribute("Mode")]
        public string Mode { get; set; }

        [XmlAttribute("CVData")]
        public string CVData { get; set; }
    }
}
