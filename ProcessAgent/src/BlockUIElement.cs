/*
 * Represents one UI selector step, adding Id, Name, ClassName, ControlType, States and HelpText to
 * the shared base fields. Create writes a lowercase <uiselector> fragment. UnShieldValues restores
 * CR and LF from literal escape text, and Copy clones through an XML round trip. BlockSelector
 * keeps these elements in its UIElement list.
 */
using System.Text;
using System.Xml.Serialization;

namespace ProcessAgent
{
    //  <UIElement Id="" Name="Доступно" ClassName="" ControlType="link" Index="16" Text="" HelpText=""/>
    [XmlRoot("UIElement")]
    public class BlockUIElement : BlockBaseElement
    {
        [XmlAttribute("Id")]
        public string Id { get; set; }

        [XmlAttribute("Name")]
        public string Name { get; set; }

        [XmlAttribute("ClassName")]
        public string ClassName { get; set; }

        [XmlAttribute("ControlType")]
        public string ControlType { get; set; }

        [XmlAttribute("States")]
        public string States { get; set; }

        [XmlAttribute("HelpText")]
        public string HelpText { get; set; }

        /// <summary>
        /// Marked XmlIgnore, and never set or read in this class.
        /// </summary>
        [XmlIgnore]
        public string InternalType { get; set; }

        /// <summary>
        /// True when none of the six checked fields holds text. States, HelpText, ParentIndent,
        /// TableCol and TableRow are not checked, so an element with only States set still counts
        /// as empty.
        /// </summary>
        [XmlIgnore]
        public bool IsEmpty
        {
            get
            {
                return string.IsNullOrEmpty(Id) &&
                       string.IsNullOrEmpty(Name) &&
                       string.IsNullOrEmpty(ClassName) &&
                       string.IsNullOrEmpty(ControlType) &&
                       string.IsNullOrEmpty(Index) &&
                       string.IsNullOrEmpty(Text);
            }
        }

        /// <summary>
        /// Applies the same CheckEnabled filtering as the CSS variant, in the order index, text,
        /// id, name, classname, controltype, tablecol, tablerow, states, helptext. ParentIndent and
        /// PoorScore are not written. For example, Name "OK", ControlType "Button" and Index
        /// "disabled:0" give
        /// "&lt;uiselector&gt;&lt;name&gt;OK&lt;/name&gt;&lt;controltype&gt;Button&lt;/controltype&gt;&lt;/uiselector&gt;".
        /// </summary>
        internal string Create()
        {
            StringBuilder strselector = new StringBuilder();

            strselector.Append("<uiselector>");

            if (CheckEnabled(Index))
                strselector.Append($"<index>{Index}</index>");

            if (CheckEnabled(Text))
                strselector.Append($"<text>{Text}</text>");

            if (CheckEnabled(Id))
                strselector.Append($"<id>{Id}</id>");

            if (CheckEnabled(Name))
                strselector.Append($"<name>{Name}</name>");

            if (CheckEnabled(ClassName))
                strselector.Append($"<classname>{ClassName}</classname>");

            if (CheckEnabled(ControlType))
                strselector.Append($"<controltype>{ControlType}</controltype>");

            if (CheckEnabled(TableCol))
                strselector.Append($"<tablecol>{TableCol}</tablecol>");

            if (CheckEnabled(TableRow))
                strselector.Append($"<tablerow>{TableRow}</tablerow>");

            if (CheckEnabled(States))
                strselector.Append($"<states>{States}</states>");

            if (CheckEnabled(HelpText))
                strselector.Append($"<helptext>{HelpText}</helptext>");

            strselector.Append("</uiselector>");

            return strselector.ToString();
        }

        /// <summary>
        /// Makes the same literal &amp;#xD; and &amp;#xA; replacement as BlockCSSElement over ten
        /// string fields. Unlike the CSS variant, it leaves ParentIndent and PoorScore untouched.
        /// </summary>
        internal void UnShieldValues()
        {
            if (ClassSystem.IsNotEmpty(this.Index))
                this.Index = this.Index.Replace("&#xD;", "\r").Replace("&#xA;", "\n");

            if (ClassSystem.IsNotEmpty(this.Text))
                this.Text = this.Text.Replace("&#xD;", "\r").Replace("&#xA;", "\n");

            if (ClassSystem.IsNotEmpty(this.Id))
                this.Id = this.Id.Replace("&#xD;", "\r").Replace("&#xA;", "\n");

            if (ClassSystem.IsNotEmpty(this.Name))
                this.Name = this.Name.Replace("&#xD;", "\r").Replace("&#xA;", "\n");

            if (ClassSystem.IsNotEmpty(this.ClassName))
                this.ClassName = this.ClassName.Replace("&#xD;", "\r").Replace("&#xA;", "\n");

            if (ClassSystem.IsNotEmpty(this.ControlType))
                this.ControlType = this.ControlType.Replace("&#xD;", "\r").Replace("&#xA;", "\n");

            if (ClassSystem.IsNotEmpty(this.TableCol))
                this.TableCol = this.TableCol.Replace("&#xD;", "\r").Replace("&#xA;", "\n");

            if (ClassSystem.IsNotEmpty(this.TableRow))
                this.TableRow = this.TableRow.Replace("&#xD;", "\r").Replace("&#xA;", "\n");

            if (ClassSystem.IsNotEmpty(this.States))
                this.States = this.States.Replace("&#xD;", "\r").Replace("&#xA;", "\n");

            if (ClassSystem.IsNotEmpty(this.HelpText))
                this.HelpText = this.HelpText.Replace("&#xD;", "\r").Replace("&#xA;", "\n");
        }

        /// <summary>
        /// Clones through a Serializer.Xml round trip. A failure returns a blank element, which
        /// BlockSelector.CopyElement would then append.
        /// </summary>
        public BlockUIElement Copy()
        {
            try
            {
                return Serializer.Xml.Deserialize<BlockUIElement>(Serializer.Xml.Serialize(this));
            }
            catch
            {
                return new BlockUIElement();
            }
        }
    }
}
