/*
 * Carries run state as one <State> element, with scalar values as attributes and the log,
 * variables and PSResult entries as child elements. The two block IDs are converted through
 * ClassSystem.GetCLSID only when they are written. Block names and Message are kept in memory
 * only.
 */
using System.Xml.Serialization;

namespace ProcessAgent
{
    [XmlRoot("State")]
    public class ScriptState
    {
        [XmlAttribute("CurrentRunMode")]
        public string CurrentRunMode { get; set; }

        [XmlIgnore]
        public string CurrentBlockID { get; set; }

        /// <summary>
        /// Writing emits ClassSystem.GetCLSID of the stored ID. Reading stores the attribute text
        /// as it is, without reversing that call.
        /// </summary>
        [XmlAttribute("CurrentBlockID")]
        public string CurrentBlockID_
        {
            get
            {
                return ClassSystem.GetCLSID(CurrentBlockID);
            }
            set
            {
                CurrentBlockID = value;
            }
        }

        [XmlIgnore]
        public string NextBlockID { get; set; }

        /// <summary>
        /// Applies the same one-way conversion to NextBlockID.
        /// </summary>
        [XmlAttribute("NextBlockID")]
        public string NextBlockID_
        {
            get
            {
                return ClassSystem.GetCLSID(NextBlockID);
            }
            set
            {
                NextBlockID = value;
            }
        }

        [XmlAttribute("DebugFromBlockID")]
        public string DebugFromBlockID { get; set; }

        [XmlAttribute("CommandString")]
        public string CommandString { get; set; }

        [XmlAttribute("NeedInvokeCode")]
        public string NeedInvokeCode { get; set; }

        [XmlElement("Log")]
        public BlockLog Log { get; set; }

        [XmlElement("Var")]
        public BlockVar[] Var { get; set; }

        [XmlElement("PSResult")]
        public BlockPSResult[] PSResult { get; set; }

        [XmlAttribute("SelectorVerifyResult")]
        public string SelectorVerifyResult { get; set; }

        [XmlAttribute("SelectorBlockID")]
        public string SelectorBlockID { get; set; }

        [XmlAttribute("ImageScreenThumb")]
        public string ImageScreenThumb { get; set; }

        /// <summary>
        /// Like NextBlockName and Message, this is marked XmlIgnore and is absent from the
        /// serialized state.
        /// </summary>
        [XmlIgnore]
        public string CurrentBlockName { get; set; }

        [XmlIgnore]
        public string NextBlockName { get; set; }

        [XmlIgnore]
        public string Message { get; set; }
    }
}
