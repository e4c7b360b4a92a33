/*
 * XML models for runtime state and block data. State carries the log, the run mode and block IDs
 * as text, variable snapshots, a selector verification result with its block ID, PSResult entries
 * and an ImageScreenThumb string. Block and PSInfo each describe a single block, and BlockList
 * wraps many blocks.
 */
using Avalonia.Media;

using System.Collections.Generic;

using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using ToolboxDesigner.Core;

namespace DiagramDesigner.Models
{
    [XmlRoot("State")]
    public class State
    {

        /// <summary>
        /// Items appear as repeated Log elements directly under State, with no wrapper, and only
        /// each entry's ID and text are written.
        /// </summary>
        [XmlElement(ElementName = "Log")]
        public List<LogItem> Log { get; set; }

        /// <summary>
        /// Run mode as text, unlike the int attribute on Command.
        /// </summary>
        [XmlAttribute(AttributeName = "CurrentRunMode")]
        public string CurrentRunMode { get; set; }

        [XmlAttribute(AttributeName = "CurrentBlockID")]
        public string CurrentBlockID { get; set; }

        [XmlAttribute(AttributeName = "NextBlockID")]
        public string NextBlockID { get; set; }

        [XmlElement(ElementName = "Var")]
        public List<Var> Var { get; set; }

        [XmlAttribute(AttributeName = "SelectorVerifyResult")]
        public string SelectorVerifyResult { get; set; }

        [XmlAttribute(AttributeName = "SelectorBlockID")]
        public string SelectorBlockID { get; set; }

        [XmlElement(ElementName = "PSResult")]
        public List<BlockPSResult> PSResult { get; set; }

        [XmlAttribute(AttributeName = "ImageScreenThumb")]
        public string ImageScreenThumb { get; set; }

    }

    [XmlRoot(ElementName = "Var")]
    public class Var
    {

        [XmlAttribute(AttributeName = "Name")]
        public string Name { get; set; }

        [XmlAttribute(AttributeName = "IsType")]
        public string IsType { get; set; }

        [XmlAttribute(AttributeName = "Value")]
        public string Value { get; set; }
    }

    [XmlRoot(ElementName = "PSResult")]
    public class BlockPSResult
    {
        [XmlAttribute(AttributeName = "IsType")]
        public string IsType { get; set; }

        [XmlAttribute(AttributeName = "Value")]
        public string Value { get; set; }
    }

    [XmlRoot(ElementName = "block")]
    public class Block
    {
        [XmlElement(ElementName = "ID")]
        public string ID { get; set; }

        [XmlElement(ElementName = "InternalName")]
        public string InternalName { get; set; }

        /// <summary>
        /// Two optional selector elements, Selector and Selector2, map to separate properties.
        /// </summary>
        [XmlElement(ElementName="Selector")]
        public BlockSelector blockSelector { get; set; }

        [XmlElement(ElementName = "Selector2")]
        public BlockSelector blockSelector2 { get; set; }

        /// <summary>
        /// Collects every child element not mapped above, keeping block parameters whatever their
        /// names, and writes them back as they are.
        /// </summary>
        [XmlAnyElement]
        public List<XElement> Parameters { get; set; } = new List<XElement>();
    

    }

    [XmlRoot(ElementName = "blocks")]
    public class BlockList
    {
        [XmlElement("block")]
        public List<Block> Blocks { get; set; } = new List<Block>();
    }

    [XmlRoot("info")]
    public class PSInfo
    {
        [XmlElement("ID")]
        public string ID { get; set; }

        [XmlElement("InternalName")]
        public string InternalName { get; set; }

        [XmlElement("InternalValue")]
        public string InternalValue { get; set; }

        /// <summary>
        /// Shares the Var and PSResult element shapes used by State.
        /// </summary>
        [XmlElement(ElementName = "Var")]
        public List<Var> Var { get; set; }

        [XmlElement(ElementName = "PSResult")]
        public List<BlockPSResult> PSResult { get; set; }


    }

}
