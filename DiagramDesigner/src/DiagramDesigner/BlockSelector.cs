
/*
 * Models a selector that XmlSerializer reads and writes as a Selector element holding optional
 * process, remote session, variable, cursor and additional parts plus two repeated element lists,
 * UIElement and CSSElement. Every mutator of those lists builds a fresh array and assigns it,
 * rather than editing the old one in place; SetMainCSSElement is the one exception, because it can
 * overwrite slot 0 directly. GetElements, SetElements and the Element property present both lists
 * as one BlockBaseElement sequence, with UI entries first. BlockCSSElement also has its own text
 * form, a cssselector XML fragment written by Create and read back by Parse, and ParseBlocks
 * handles several such fragments joined by "|||".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Formatters;
using System.Xml;
using System.Xml.Serialization;

namespace DiagramDesigner
{
    [XmlRoot("Selector")]
    public class BlockSelector
    {
        #region Public Properties

        [XmlElement("RemoteRDP")]
        public BlockRemoteRDP RemoteRDP { get; set; }
        [XmlElement("Process")]
        public BlockProcess Process { get; set; }
        [XmlElement("Variable")]
        public BlockVariable Variable { get; set; }
        [XmlElement("Cursor")]
        public BlockCursor Cursor { get; set; }
        /// <summary>
        /// XmlElement on an array makes each entry its own UIElement sibling directly under
        /// Selector, with no wrapper element around the list.
        /// </summary>
        [XmlElement("UIElement")]
        public BlockUIElement[] UIElement { get; set; }
        [XmlElement("CSSElement")]
        public BlockCSSElement[] CSSElement { get; set; }

        [XmlElement("Additional")]
        public BlockAdditional Additional { get; set; }

        #endregion


        #region Internal Methods

        /// <summary>
        /// Returns null both when the list is null and when it is empty, so callers must check
        /// before use.
        /// </summary>
        internal BlockUIElement GetLastUIElement()
        {
            var ee = UIElement;
            if (ee == null || ee.Length == 0)
                return null;
            return ee.Last();
        }
        internal BlockCSSElement GetLastCSSElement()
        {
            var ee = CSSElement;
            if (ee == null || ee.Length == 0)
                return null;
            return ee.Last();
        }
        /// <summary>
        /// Expects CSSElement to be non-null, because AddRange is given the array directly. An
        /// index at or past the count removes nothing, yet the property still receives a new copy
        /// of the array.
        /// </summary>
        internal void RemoveCSSElementAt(int index)
        {
            var el = new List<BlockCSSElement>();
            el.AddRange(CSSElement);
            if (index < el.Count)
                el.RemoveAt(index);
            CSSElement = el.ToArray();
        }

        /// <summary>
        /// A null list is first turned into an empty array so AddRange has something to copy.
        /// Callers holding the previous array do not see the appended element.
        /// </summary>
        internal void AddUIElement(BlockUIElement element)
        {
            if (UIElement == null)
                UIElement = new BlockUIElement[0];
            var el = new List<BlockUIElement>();
            el.AddRange(UIElement);
            el.Add(element);
            UIElement = el.ToArray();
        }
        internal void AddCSSElement(BlockCSSElement element)
        {
            if (CSSElement == null)
                CSSElement = new BlockCSSElement[0];
            var el = new List<BlockCSSElement>();
            el.AddRange(CSSElement);
            el.Add(element);
            CSSElement = el.ToArray();
        }
        /// <summary>
        /// Appends the given elements in their order after the existing ones; it needs a non-null
        /// argument.
        /// </summary>
        internal void AddCSSElement(BlockCSSElement[] listelements)
        {
            if (CSSElement == null)
                CSSElement = new BlockCSSElement[0];
            var el = new List<BlockCSSElement>();
            el.AddRange(CSSElement);
            el.AddRange(listelements);
            CSSElement = el.ToArray();
        }
        /// <summary>
        /// The column name uses the length after appending, so with two existing CSS elements the
        /// new one becomes "Column3". An empty or missing ColumnAttribute defaults to "InnerText",
        /// but a non-empty one is kept.
        /// </summary>
        internal void AddCSSElementWithColumn(BlockCSSElement csselement)
        {
            if (CSSElement == null)
                CSSElement = new BlockCSSElement[0];
            var el = new List<BlockCSSElement>();
            el.AddRange(CSSElement);
            el.Add(csselement);
            CSSElement = el.ToArray();
            csselement.ColumnName = "Column" + CSSElement.Length.ToString();
            if ((csselement.ColumnAttribute == null) || (csselement.ColumnAttribute.Length == 0))
                csselement.ColumnAttribute = "InnerText";
        }
        /// <summary>
        /// With an empty or null list this goes through AddCSSElementWithColumn, so the element
        /// gets "Column1". Otherwise it replaces slot 0 in place and keeps whatever ColumnName and
        /// ColumnAttribute it already has.
        /// </summary>
        internal void SetMainCSSElement(BlockCSSElement csselement)
        {
            if ((CSSElement == null) || (CSSElement.Length == 0))
            {
                AddCSSElementWithColumn(csselement);
            }
            else
            {
                CSSElement[0] = csselement;
            }
        }

        #endregion


        #region Internal Methods



        /// <summary>
        /// Builds a new array on each call that holds all UI elements followed by all CSS elements,
        /// each in stored order. It returns an empty array, never null, when both lists are null.
        /// </summary>
        internal BlockBaseElement[] GetElements()
        {
            var el = new List<BlockBaseElement>();
            if (UIElement != null)
                el.AddRange(UIElement);
            if (CSSElement != null)
                el.AddRange(CSSElement);

            return el.ToArray();
        }
        /// <summary>
        /// Both lists are reset first, so a null argument leaves them null rather than empty.
        /// Entries that are neither BlockUIElement nor BlockCSSElement are dropped, and passing
        /// GetElements output back in groups all UI entries before CSS ones.
        /// </summary>
        internal void SetElements(BlockBaseElement[] elementsbase)
        {
            UIElement = null;
            CSSElement = null;
            if (elementsbase == null)
                return;

            foreach (var ee in elementsbase)
            {
                if (ee is BlockUIElement)
                    AddUIElement(ee as BlockUIElement);
                if (ee is BlockCSSElement)
                    AddCSSElement(ee as BlockCSSElement);
            }
        }
        /// <summary>
        /// Keeps only UI elements whose ControlType is exactly "Window". Because SetElements clears
        /// both lists, any CSS elements are dropped as well, and if no window is found both lists
        /// end up null. A null UIElement returns early and leaves CSSElement untouched.
        /// </summary>
        internal void RemoveNoWindow()
        {
            if (UIElement == null)
                return;
            var ee = new List<BlockBaseElement>();
            foreach (var e in UIElement)
            {
                if (e.ControlType == "Window")
                    ee.Add(e);
            }
            UIElement = null;
            SetElements(ee.ToArray());
        }
        #endregion


        #region Internal Properties

        /// <summary>
        /// XmlIgnore stops this combined view from being serialized a second time beside the two
        /// lists. Each get returns a new array, so changing its slots does not change the selector.
        /// </summary>
        [XmlIgnore]
		internal BlockBaseElement[] Element
		{
			get { return GetElements(); }
			set { SetElements(value); }
		}
        #endregion
    }

	[XmlRoot("Process")]
	public class BlockProcess
	{
		#region Public Properties

		[XmlAttribute("Descendant")]
		public string Descendant { get; set; }
		[XmlAttribute("UiPathMode")]
		public string UiPathMode { get; set; }
		[XmlAttribute("Name")]
		public string Name { get; set; }
		[XmlAttribute("FullPath")]
		public string FullPath { get; set; }
		[XmlAttribute("Text")]
		public string Text { get; set; }
		[XmlAttribute("Mode")]
		public string Mode { get; set; }
		[XmlAttribute("CVData")]
		public string CVData { get; set; }

		#endregion
	}
	[XmlRoot("Variable")]
    public class BlockVariable
    {
        #region Public Properties

        [XmlAttribute("Value")]
        public string Value { get; set; }

        #endregion
    }
    /// <summary>
    /// With no members, a non-null Cursor is written as an empty element, and a null one is left
    /// out.
    /// </summary>
    [XmlRoot("Cursor")]
    public class BlockCursor
    {
    }

	[XmlRoot("RemoteRDP")]
	public class BlockRemoteRDP
	{
		#region Public Properties

		[XmlAttribute("Name")]
		public string Name { get; set; }

		#endregion
	}

	public class BlockAdditional
	{
		#region Public Properties

		[XmlAttribute("Snapshot")]
		public string Snapshot { get; set; }

		[XmlAttribute("Alternate")]
		public string Alternate { get; set; }
        #endregion
	}

	/// <summary>
	/// Shared attributes for both element kinds. The nullable flags are stored as bool? and reach
	/// XML only through their string shadow properties.
	/// </summary>
	public class BlockBaseElement
    {
        #region Public Properties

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
        public bool? FirstRowAsColumn { get; set; } = null;
        /// <summary>
        /// XmlSerializer cannot write a bool? as an attribute, so this string carries it: null
        /// omits the attribute, and true is written as "True". On reading, empty text means null,
        /// and text that bool.Parse rejects throws during deserialization.
        /// </summary>
        [XmlAttribute("FirstRowAsColumn")]
        public string FirstRowAsColumn_ 
        {
            get { return FirstRowAsColumn == null ? null : FirstRowAsColumn.ToString(); }
            set { FirstRowAsColumn = string.IsNullOrEmpty(value) ? null : bool.Parse(value); }
        }

        [XmlIgnore]
        public bool? Enabled { get; set; } = null;
        [XmlAttribute("Enabled")]
        public string Enabled_ 
        {
            // Same pattern as FirstRowAsColumn_: null omits the attribute, and other values
            // round-trip as "True" or "False".
            get { return Enabled == null ? null : Enabled.ToString(); }
            set { Enabled = string.IsNullOrEmpty(value) ? null : bool.Parse(value); }
        }

        [XmlAttribute("PoorScore")]
        public string PoorScore { get; set; }

        /// <summary>
        /// Runtime-only marker, never written to XML, which starts as false on every new or
        /// deserialized element.
        /// </summary>
        [XmlIgnore]
        public bool IsBad { get; set; } = false;
        #endregion
    }
    [XmlRoot("UIElement")]
    public class BlockUIElement : BlockBaseElement
    {
        #region Public Properties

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
        /// Not serialized, so it is lost on an XML round trip.
        /// </summary>
        [XmlIgnore]
        public string InternalType { get; set; }
		#endregion
	}
    [XmlRoot("CSSElement")]
    public class BlockCSSElement : BlockBaseElement
    {
        [XmlAttribute("CSS")]
        public string CSS { get; set; }
        [XmlAttribute("Attribute")]
        public string Attribute { get; set; }
        [XmlAttribute("RawParentCSS")]
        public string RawParentCSS { get; set; }
        /// <summary>
        /// This public field has no XML attribute, so XmlSerializer writes it as a child element
        /// whenever it is not null.
        /// </summary>
        public string[] AlternateSelectors = null;
		#region Public Static Methods

		/// <summary>
		/// Null input gives an empty array. The text is split on "|||" with empty pieces dropped,
		/// so "&lt;a/&gt;|||&lt;b/&gt;" yields two fragments, and a fragment that fails to parse or
		/// throws is skipped without affecting the others.
		/// </summary>
		public static BlockCSSElement[] ParseBlocks(string textselector)
        {
            var ll = new List<BlockCSSElement>();
            if (textselector == null)
                return ll.ToArray();
            
            string[] pp = textselector.Split(new string[] { "|||" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string stcss in pp)
            {
                try {
                    var el = new BlockCSSElement();
                    if (el.Parse(stcss))
                        ll.Add(el);
                }
                catch { }
            }
            return ll.ToArray();
        }
		#endregion


		#region Internal Methods

		/// <summary>
		/// Returns false only when the text is not well-formed XML. Each known tag is looked up
		/// among all descendants of the root, case-sensitively, and the first match's InnerText is
		/// taken. Tags that are missing leave the matching property unchanged, and the root's own
		/// name is not checked.
		/// </summary>
		internal bool Parse(string textselector)
        {
            try
            {
                // The declaration is prepended so the fragment, which Create writes without one,
                // loads as a full document.
                textselector = @"<?xml version = '1.0'?>" + textselector;
                var doc = new XmlDocument();
                doc.LoadXml(textselector);
                if (doc.DocumentElement.GetElementsByTagName("index").Count > 0)
                    this.Index = doc.DocumentElement.GetElementsByTagName("index")[0].InnerText;
                if (doc.DocumentElement.GetElementsByTagName("css").Count > 0)
                    this.CSS = doc.DocumentElement.GetElementsByTagName("css")[0].InnerText;
                if (doc.DocumentElement.GetElementsByTagName("text").Count > 0)
                    this.Text = doc.DocumentElement.GetElementsByTagName("text")[0].InnerText;
                if (doc.DocumentElement.GetElementsByTagName("attribute").Count > 0)
                    this.Attribute = doc.DocumentElement.GetElementsByTagName("attribute")[0].InnerText;
                if (doc.DocumentElement.GetElementsByTagName("parentindent").Count > 0)
                    this.ParentIndent = doc.DocumentElement.GetElementsByTagName("parentindent")[0].InnerText;
                if (doc.DocumentElement.GetElementsByTagName("rawparentcss").Count > 0)
                    this.RawParentCSS = doc.DocumentElement.GetElementsByTagName("rawparentcss")[0].InnerText;
				if (doc.DocumentElement.GetElementsByTagName("poorscore").Count > 0)
					this.PoorScore = doc.DocumentElement.GetElementsByTagName("poorscore")[0].InnerText;
				// Success even if no known tag matched, in which case nothing was set.
				return true;
            }
            catch {
                return false;
            }
        }
        /// <summary>
        /// Writes the same seven tags that Parse reads, inside a cssselector root, and skips null
        /// properties. SecurityElement.Escape turns markup characters into entities, which
        /// InnerText decodes again when parsed.
        /// </summary>
        internal string Create()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("<cssselector>");
            if (Index != null)
                sb.Append($"<index>{System.Security.SecurityElement.Escape(Index)}</index>");
            if (CSS != null)
                sb.Append($"<css>{System.Security.SecurityElement.Escape(CSS)}</css>");
            if (Attribute != null)
                sb.Append($"<attribute>{System.Security.SecurityElement.Escape(Attribute)}</attribute>");
            if (Text != null)
                sb.Append($"<text>{System.Security.SecurityElement.Escape(Text)}</text>");
            if (ParentIndent != null)
                sb.Append($"<parentindent>{System.Security.SecurityElement.Escape(ParentIndent)}</parentindent>");
            if (RawParentCSS != null)
                sb.Append($"<rawparentcss>{System.Security.SecurityElement.Escape(RawParentCSS)}</rawparentcss>");
            if (PoorScore != null)
                sb.Append($"<poorscore>{System.Security.SecurityElement.Escape(PoorScore)}</poorscore>");
			sb.Append("</cssselector>");
            return sb.ToString();
        }
        /// <summary>
        /// Copies only the members listed here, so PoorScore, ParentIndent, TableCol and TableRow
        /// stay null on the copy, and IsBad is false. The AlternateSelectors array is shared with
        /// the original, not duplicated.
        /// </summary>
        internal BlockCSSElement Copy()
        {
            return
                new BlockCSSElement()
                {
                    ColumnAttribute = this.ColumnAttribute,
                    ColumnName = this.ColumnName,
                    FirstRowAsColumn = this.FirstRowAsColumn,
                    CSS = this.CSS,
                    Enabled = this.Enabled,
                    Index = this.Index,
                    Attribute = this.Attribute,
                    Text = this.Text,
                    RawParentCSS = this.RawParentCSS,
                    AlternateSelectors = this.AlternateSelectors
                };
		}
		#endregion
	}
}
