/*
 * Holds the fields shared by UI and CSS selector steps. Most values are plain string attributes.
 * Nullable flags reach XML through string shadow properties, and the IsBad marker is never
 * serialized.
 */
using System.Xml.Serialization;

namespace ProcessAgent
{
    public class BlockBaseElement
    {
        [XmlAttribute("Index")]
        public string Index { get; set; }

        [XmlAttribute("Text")]
        public string Text { get; set; }

        [XmlAttribute("ColumnName")]
        public string ColumnName { get; set; }

        [XmlAttribute("ColumnAttribute")]
        public string ColumnAttribute { get; set; }

        [XmlAttribute("ParentIndent")]
        public string ParentIndent { get; set; }

        [XmlAttribute("TableCol")]
        public string TableCol { get; set; }

        [XmlAttribute("TableRow")]
        public string TableRow { get; set; }

        [XmlIgnore]
        public bool? FirstRowAsColumn { get; set; }
        /// <summary>
        /// XML-facing view of FirstRowAsColumn. A null flag is written as no attribute. Any text
        /// that bool.TryParse rejects, such as "yes", reads back as null instead of raising an
        /// error.
        /// </summary>
        [XmlAttribute("FirstRowAsColumn")]
        public string FirstRowAsColumn_
        {
            get
            {
                return FirstRowAsColumn == null ? null : FirstRowAsColumn.ToString();
            }
            set
            {
                if (!bool.TryParse(value, out bool res))
                    FirstRowAsColumn = null;
                else
                    FirstRowAsColumn = res;
            }
        }

        [XmlIgnore]
        public bool? Enabled { get; set; }
        /// <summary>
        /// Same string mapping for Enabled. BlockSelector.RemoveDisabled keeps an element only when
        /// this parses to true.
        /// </summary>
        [XmlAttribute("Enabled")]
        public string Enabled_
        {
            get
            {
                return Enabled == null ? null : Enabled.ToString();
            }
            set
            {
                if (!bool.TryParse(value, out bool res))
                    Enabled = null;
                else
                    Enabled = res;
            }
        }

        [XmlAttribute("PoorScore")]
        public string PoorScore { get; set; }

        [XmlIgnore]
        public bool IsBad { get; set; } = false;

        /// <summary>
        /// Decides whether Create writes a value. Null or empty gives false, and so does any value
        /// prefixed "disabled:". For example, "disabled:button" is left out while "button" is
        /// written.
        /// </summary>
        internal bool CheckEnabled(string value)
        {
            if (string.IsNullOrEmpty(value))
                return false;

            return !value.StartsWith("disabled:");
        }
    }
}
