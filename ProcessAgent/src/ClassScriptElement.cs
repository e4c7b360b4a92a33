/*
 * XML-serializable records: a log line with an ID attribute and its text as element content,
 * name/type/value variables, typed results, and a PSInfo message rooted at info. PSInfo carries an
 * ID, an internal name and value, and arrays of variables and results. Its BlockName and Message
 * are XmlIgnore, so they exist only in memory.
 */
using System.Xml.Serialization;

namespace ProcessAgent
{
    public class BlockLog
    {
        [XmlAttribute("ID")]
        public string ID
        {
            get;
            set;
        }
        /// <summary>
        /// The field is private, so XmlSerializer would skip it anyway. Text maps to the element
        /// content and starts as empty rather than null.
        /// </summary>
        [XmlIgnore]
        private string _text = "";
        [XmlText]
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
            }
        }
    }

    public class BlockVar
    {
        [XmlAttribute("Name")]
        public string Name
        {
            get;
            set;
        }
        [XmlAttribute("IsType")]
        public string IsType
        {
            get;
            set;
        }
        [XmlAttribute("Value")]
        public string Value
        {
            get;
            set;
        }
    }

    public class BlockPSResult
    {
        [XmlAttribute("IsType")]
        public string IsType
        {
            get;
            set;
        }
        [XmlAttribute("Value")]
        public string Value
        {
            get;
            set;
        }
    }

    [XmlRoot("info")]
    public class PSInfo
    {
        [XmlElement("ID")]
        public string ID
        {
            get;
            set;
        }
        [XmlElement("InternalName")]
        public string InternalName
        {
            get;
            set;
        }
        [XmlElement("InternalValue")]
        public string InternalValue
        {
            get;
            set;
        }
        /// <summary>
        /// Repeated Var elements directly under info fill this array without a wrapper element, and
        /// PSResult works the same way.
        /// </summary>
        [XmlElement("Var")]
        public BlockVar[] Var
        {
            get;
            set;
        }
        [XmlElement("PSResult")]
        public BlockPSResult[] PSResult
        {
            get;
            set;
        }
        [XmlIgnore]
        public string BlockName
        {
            get;
            set;
        }
        [XmlIgnore]
        public string Message
        {
            get;
            set;
        }
    }
}
