/*
 * Represents one log entry. Only the ID attribute and the text content go to XML; time, colour,
 * boldness and a clickable block label are display-only. The Set methods fill the label, its
 * tooltip and a navigation command of the form GoBlock or GoDiagram, three bars, then a target.
 * IsMessageBlockCommand reports whether such a command is present.
 */
using Avalonia.Media;


using MVVM_Framework;

using System;

using System.Xml.Serialization;

namespace DiagramDesigner.Models
{
    [XmlRoot("Log")]
    public class LogItem
    {
        [XmlAttribute(AttributeName = "ID")]
        public string ID { get; set; }
        [XmlText]
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        [XmlIgnore]
        private string _text = "";

        [XmlIgnore]
        public object RawObject { get; set; }

        /// <summary>
        /// Captured once when the entry is created; MessageTime formats it as year.month.day
        /// hour:minute:second in square brackets.
        /// </summary>
        [XmlIgnore]
        public DateTime Time { get; } = DateTime.Now;

        [XmlIgnore]
        public string MessageTime { get { return $"[{Time:yyyy.MM.dd HH:mm:ss}]"; } }
        [XmlIgnore]
        public string MessageText { get { return Text; } }
        [XmlIgnore]
        public string MessageBlock { get; set; } = "";

        [XmlIgnore]
        public string MessageBlockToolTip { get; set; } = "";


        [XmlIgnore]
        public string MessageType { get; set; } = "";



        [XmlIgnore]
        public Color ForegroundColor { get; set; } = Colors.Black;

        [XmlIgnore]
        public bool IsBold { get; set; }

        [XmlIgnore]
        public string MessageBlockCommand { get; set; } = "";

        [XmlIgnore]
        public bool IsMessageBlockCommand { get { return MessageBlockCommand.Length > 0; } }
    

        public override string ToString()
        {
            return MessageBlock + " " + MessageText;
        }

        /// <summary>
        /// Label and tooltip are cleared first, so a null diagram or block leaves them empty and
        /// leaves the command as it was.
        /// </summary>
        internal void SetBlock(ViewModels.ProjectFileItem diagram, Functionality.DesignerItem block)
        {
            MessageBlock = "";
            MessageBlockToolTip = "";

            if (diagram is null || block is null)
                return;
            var header = diagram.Diagram.ShortDisplayName;
            MessageBlock = "[" + block.DisplayName + "]";
            MessageBlockToolTip = $"\"{header}\" - \"{block.DisplayName}\"";

            MessageBlockCommand = $"GoBlock|||{block.ID}";
        }

        /// <summary>
        /// Same as SetBlock but leaves the MessageBlock label untouched, setting only the tooltip
        /// and command.
        /// </summary>
        internal void SetDblClick(ViewModels.ProjectFileItem diagram, Functionality.DesignerItem block)
        {
            MessageBlockToolTip = "";

            if (diagram is null || block is null)
                return;
            var header = diagram.Diagram.ShortDisplayName;

            MessageBlockToolTip = $"\"{header}\" - \"{block.DisplayName}\"";

            MessageBlockCommand = $"GoBlock|||{block.ID}";
        }

        /// <summary>
        /// A block ID takes precedence over a diagram header; if both are empty, only the label and
        /// tooltip are cleared. The header is shown without folder and extension, so
        /// dir/Main.process shows Main, while GoDiagram keeps the full header.
        /// </summary>
        internal void SetBlock(ClassFindReplaceControl.FindReplaceItem item)
        {
            MessageBlock = "";
            MessageBlockToolTip = "";

            if (item.BlockID.Length > 0)
            {
                var header = System.IO.Path.GetFileNameWithoutExtension(item.DiagramHeader);
                MessageBlock = "[" + item.BlockName + "]";
                MessageBlockToolTip = $"\"{header}\" - \"{item.BlockName}\"";

                MessageBlockCommand = "GoBlock|||" + item.BlockID;
            }
            else if (item.DiagramHeader.Length > 0)
            {
                var header = System.IO.Path.GetFileNameWithoutExtension(item.DiagramHeader);
                MessageBlock = "[" + header + "]";
                MessageBlockToolTip = $"\"{header}\"";

                MessageBlockCommand = "GoDiagram|||" + item.DiagramHeader;
            }
        }

        /// <summary>
        /// Uses the header as given, without trimming path or extension.
        /// </summary>
        internal void SetDiagram(string innerHeader)
        {
            MessageBlock = "[" + innerHeader + "]";
            MessageBlockToolTip = $"\"{innerHeader}\"";

            MessageBlockCommand = "GoDiagram|||" + innerHeader;
        }

        /// <summary>
        /// Without a label, returns var plus the current time, so 14:03:07 gives var140307.
        /// Otherwise it passes the label through ClassSystem.TrimAll, returns an empty result as
        /// is, and prefixes v when the result starts with a digit.
        /// </summary>
        internal string GenerateNameVariable()
        {
            if (string.IsNullOrEmpty(MessageBlock))
            {
                return $"var{DateTime.Now:HHmmss}";
            }

            string name = ClassSystem.TrimAll(MessageBlock);

            if (name.Length == 0)
            {
                return name;
            }

            if (Char.IsDigit(name[0]))
            {
                name = "v" + name;
            }
            return name;
        }
    }
}
