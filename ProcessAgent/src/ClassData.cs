/*
 * Turns XML command text into a Command. Only a command that deserializes and has a run mode other
 * than CR_UNKNOWN is kept in ThisCommand. Errors are logged through cLog and never thrown, and
 * ParseCommand reports them as false.
 */
using Helpers;

namespace ProcessAgent
{
    public class ClassData
    {
        public Command? ThisCommand { get; set; }

        public bool ParseCommand(string value)
        {
            try
            {
                // Cleared first, so any failed parse leaves ThisCommand null instead of holding
                // the previous command.
                ThisCommand = null;

                // Surrounding whitespace, such as a line break left around a "###" message, is
                // trimmed before deserializing.
                Command? cCommand = Serializer.Xml.Deserialize<Command>(value.Trim());

                if (cCommand == null) { App.cLog.WriteProcessLog("Deserialize Error"); return false; }
                if (cCommand.RunMode== RunModeEnum.CR_UNKNOWN) { App.cLog.WriteProcessLog($"CurrentRunMode = CR_UNKNOWN"); return false; }
                ThisCommand=cCommand;
                return true;
            }
            catch (Exception Ex)
            {
                App.cLog.WriteProcessLog(Ex.Message);
                return false;
            }
        }
    }

    /// <summary>
    /// Maps one XML element: scalar values are attributes, Selector and breakpoints are child
    /// elements. Attributes missing from the XML keep the defaults set here.
    /// </summary>
    public class Command
    {
        [System.Xml.Serialization.XmlAttribute("BlockID")]
        public string? BlockID { get; set; }

        [System.Xml.Serialization.XmlAttribute("BlockInternalName")]
        public string? BlockInternalName { get; set; } = "";

        [System.Xml.Serialization.XmlAttribute("BlockInternalType")]
        public string? BlockInternalType { get; set; } = "Panel";

        [System.Xml.Serialization.XmlAttribute("CurrentBlockID")]
        public string? CurrentBlockID { get; set; }

        [System.Xml.Serialization.XmlAttribute("CurrentRunMode")]
        public int CurrentRunMode { get; set; } = 1000;

        /// <summary>
        /// A typed view of CurrentRunMode. Any number passes through the cast, so ParseCommand
        /// rejects only the value equal to CR_UNKNOWN.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public RunModeEnum RunMode
        {
            get
            {
                try
                {
                    return (RunModeEnum)this.CurrentRunMode;
                }
                catch
                {
                    return RunModeEnum.CR_UNKNOWN;
                }
            }
            set
            {
                this.CurrentRunMode = (int)value;
            }
        }

        [System.Xml.Serialization.XmlAttribute("CommandString")]
        public string? CommandString { get; set; }

        [System.Xml.Serialization.XmlAttribute("PropertyName")]
        public string? PropertyName { get; set; }

        [System.Xml.Serialization.XmlAttribute("DebugFromBlockID")]
        public string? DebugFromBlockID { get; set; }

        [System.Xml.Serialization.XmlAttribute("NeedRebuild")]
        public string? NeedRebuild { get; set; }

        [System.Xml.Serialization.XmlAttribute("Mode")]
        public string? Mode { get; set; }

        [System.Xml.Serialization.XmlElement("Selector")]
        public BlockSelector? Selector { get; set; }

        [System.Xml.Serialization.XmlElement("breakpoints")]
        public BlockBreakpoints? Breakpoints { get; set; }

        [System.Xml.Serialization.XmlElement("RunFromAutopilot")]
        public string? RunFromAutopilot { get; set; }
    }
}
