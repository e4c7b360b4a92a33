/*
 * XML command messages: an Orkest root that holds only a command name, and a PiPClient root that
 * adds the robot file name and its arguments. Each value is a child element, not an attribute.
 */
using System.Xml.Serialization;

namespace ProcessAgent
{
    [XmlRoot("Orkest")]
    public class ScriptOrkest
    {
        [XmlElement("CommandName")]
        public string CommandName
        {
            get;
            set;
        }
    }

    [XmlRoot("PiPClient")]
    public class ScriptPiPClient
    {
        [XmlElement("CommandName")]
        public string CommandName
        {
            get;
            set;
        }
        [XmlElement("NameFileRobot")]
        public string NameFileRobot
        {
            get;
            set;
        }
        [XmlElement("RobotArguments")]
        public string RobotArguments
        {
            get;
            set;
        }
    }
}
