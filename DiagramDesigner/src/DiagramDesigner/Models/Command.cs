/*
 * Carries one command as an XML element named Command. Scalar fields become attributes, and the
 * selector and breakpoint list become child elements. Every field is a plain settable property, so
 * XmlSerializer can read it from a document or write it back. All fields except the int
 * CurrentRunMode travel as strings, including the flag-like NeedRebuild.
 */
using System.Xml.Serialization;
using ToolboxDesigner.Core;

namespace DiagramDesigner.Models
{
    [XmlRoot("Command")]
    public class Command
    {
        [XmlAttribute(AttributeName = "CurrentRunMode")]
        public int CurrentRunMode { get; set; }

        [XmlAttribute(AttributeName = "CommandString")]
        public string CommandString { get; set; }

        [XmlAttribute(AttributeName = "BlockID")]
        public string BlockID { get; set; }

        [XmlAttribute(AttributeName = "CurrentBlockID")]
        public string CurrentBlockID { get; set; }

        [XmlAttribute(AttributeName = "BlockInternalName")]
        public string BlockInternalName { get; set; }


        [XmlAttribute(AttributeName = "BlockInternalType")]
        public string BlockInternalType { get; set; }

        [XmlAttribute(AttributeName = "PropertyName")]
        public string PropertyName { get; set; }

        [XmlAttribute(AttributeName = "Mode")]
        public string Mode { get; set; }

        [XmlAttribute(AttributeName = "DebugFromBlockID")]
        public string DebugFromBlockID { get; set; }

        [XmlAttribute(AttributeName = "NeedRebuild")]
        public string NeedRebuild { get; set; }

        [XmlElement(ElementName = "Selector")]
        public Selector Selector { get; set; }


        /// <summary>
        /// Nested as a breakpoints element whose items are breakpoint elements, following
        /// BreakpointList's own mapping.
        /// </summary>
        [XmlElement(ElementName = "breakpoints")]
        public BreakpointList Breakpoints { get; set; }


    }
}
