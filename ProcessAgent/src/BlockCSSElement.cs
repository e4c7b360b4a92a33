/*
 * Represents one CSS selector step in three forms: the attribute form used for XML serialization,
 * a lowercase <cssselector> fragment, and several fragments joined by "|||". ParseBlocks splits
 * the joined text and hands each piece to Parse, which copies known child tags into the
 * properties. Create goes the other way and writes only the values that CheckEnabled accepts.
 * UnShieldValues turns literal &#xD; and &#xA; text back into CR and LF, and Copy clones the
 * element through an XML round trip.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace ProcessAgent
{
    // <cssselector>
    //    <index>0</index>
    //    <css>button</css>
    //    <attribute></attribute>
    //    <text>Изменить&#xD;&#xA;(F2)</text>
    //    <parentindent>1</parentindent> 
    //    <rawparentcss>...</rawparentcss>  
    // </cssselector>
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
        /// This public field has no Xml attribute, so when it is non-null it is serialized as a
        /// child element.
        /// </summary>
        public string[] AlternateSelectors = null;

        /// <summary>
        /// Never throws, and returns an empty array for null input. Each piece is parsed on its
        /// own, and a piece that fails is dropped. For example,
        /// "&lt;cssselector&gt;&lt;css&gt;a&lt;/css&gt;&lt;/cssselector&gt;|||&lt;bad" yields one
        /// element.
        /// </summary>
        public static BlockCSSElement[] ParseBlocks(string textselector)
        {
            try
            {
                List<BlockCSSElement> elements = new List<BlockCSSElement>();

                if (textselector == null)
                    return elements.ToArray();

                // RemoveEmptyEntries drops the empty pieces left by a leading, trailing or doubled
                // separator.
                string[] blockselectors = textselector.Split(new string[] { "|||" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string blockselector in blockselectors)
                {
                    try
                    {
                        BlockCSSElement element = new BlockCSSElement();
                        if (element.Parse(blockselector))
                            elements.Add(element);
                    }
                    catch { }
                }

                return elements.ToArray();
            }
            catch
            {
                return [];
            }
        }

        /// <summary>
        /// Returns false, with nothing changed, when the fragment is not well-formed XML. A tag
        /// that is absent leaves its property as it was. The root tag name is not checked.
        /// </summary>
        internal bool Parse(string textselector)
        {
            try
            {
                // An XML declaration is prepended, so a fragment that already starts with its own
                // declaration fails to load and Parse returns false.
                textselector = "<?xml version = '1.0'?>" + textselector;

                var xmlDocument = new XmlDocument();
                xmlDocument.LoadXml(textselector);

                // GetElementsByTagName searches every descendant, so the first <index> in document
                // order wins wherever it is nested.
                if (xmlDocument.DocumentElement.GetElementsByTagName("index").Count > 0)
                    Index = xmlDocument.DocumentElement.GetElementsByTagName("index")[0].InnerText;

                if (xmlDocument.DocumentElement.GetElementsByTagName("css").Count > 0)
                    CSS = xmlDocument.DocumentElement.GetElementsByTagName("css")[0].InnerText;

                if (xmlDocument.DocumentElement.GetElementsByTagName("text").Count > 0)
                    Text = xmlDocument.DocumentElement.GetElementsByTagName("text")[0].InnerText;

                if (xmlDocument.DocumentElement.GetElementsByTagName("attribute").Count > 0)
                    Attribute = xmlDocument.DocumentElement.GetElementsByTagName("attribute")[0].InnerText;

                if (xmlDocument.DocumentElement.GetElementsByTagName("parentindent").Count > 0)
                    ParentIndent = xmlDocument.DocumentElement.GetElementsByTagName("parentindent")[0].InnerText;

                if (xmlDocument.DocumentElement.GetElementsByTagName("rawparentcss").Count > 0)
                    RawParentCSS = xmlDocument.DocumentElement.GetElementsByTagName("rawparentcss")[0].InnerText;

                if (xmlDocument.DocumentElement.GetElementsByTagName("poorscore").Count > 0)
                    PoorScore = xmlDocument.DocumentElement.GetElementsByTagName("poorscore")[0].InnerText;

                if (xmlDocument.DocumentElement.GetElementsByTagName("tablecol").Count > 0)
                    TableCol = xmlDocument.DocumentElement.GetElementsByTagName("tablecol")[0].InnerText;

                if (xmlDocument.DocumentElement.GetElementsByTagName("tablerow").Count > 0)
                    TableRow = xmlDocument.DocumentElement.GetElementsByTagName("tablerow")[0].InnerText;

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Builds the fragment that Parse reads back, in a fixed tag order. ColumnName,
        /// ColumnAttribute, FirstRowAsColumn and Enabled are not written. For example, CSS "button"
        /// with Index "disabled:0" gives
        /// "&lt;cssselector&gt;&lt;css&gt;button&lt;/css&gt;&lt;/cssselector&gt;".
        /// </summary>
        internal string Create()
        {
            StringBuilder strselector = new StringBuilder();

            strselector.Append("<cssselector>");

            if (CheckEnabled(Index))
                strselector.Append($"<index>{Index}</index>");

            if (CheckEnabled(CSS))
                strselector.Append($"<css>{CSS}</css>");

            if (CheckEnabled(Attribute))
                strselector.Append($"<attribute>{Attribute}</attribute>");

            if (CheckEnabled(Text))
                strselector.Append($"<text>{Text}</text>");

            if (CheckEnabled(ParentIndent))
                strselector.Append($"<parentindent>{ParentIndent}</parentindent>");

            if (CheckEnabled(RawParentCSS))
                strselector.Append($"<rawparentcss>{RawParentCSS}</rawparentcss>");

            if (CheckEnabled(PoorScore))
                strselector.Append($"<poorscore>{PoorScore}</poorscore>");

            if (CheckEnabled(TableCol))
                strselector.Append($"<tablecol>{TableCol}</tablecol>");

            if (CheckEnabled(TableRow))
                strselector.Append($"<tablerow>{TableRow}</tablerow>");

            strselector.Append("</cssselector>");

            return strselector.ToString();
        }

        /// <summary>
        /// Replaces the literal text &amp;#xD; and &amp;#xA; with CR and LF in each string field
        /// that ClassSystem.IsNotEmpty accepts. For example, "A&amp;#xD;&amp;#xA;B" becomes
        /// "A\r\nB".
        /// </summary>
        internal void UnShieldValues()
        {
            if (ClassSystem.IsNotEmpty(this.Index))
                this.Index = this.Index.Replace("&#xD;", "\r").Replace("&#xA;", "\n");

            if (ClassSystem.IsNotEmpty(this.CSS))
                this.CSS = this.CSS.Replace("&#xD;", "\r").Replace("&#xA;", "\n");

            if (ClassSystem.IsNotEmpty(this.Attribute))
                this.Attribute = this.Attribute.Replace("&#xD;", "\r").Replace("&#xA;", "\n");

            if (ClassSystem.IsNotEmpty(this.Text))
                this.Text = this.Text.Replace("&#xD;", "\r").Replace("&#xA;", "\n");

            if (ClassSystem.IsNotEmpty(this.ParentIndent))
                this.ParentIndent = this.ParentIndent.Replace("&#xD;", "\r").Replace("&#xA;", "\n");

            if (ClassSystem.IsNotEmpty(this.RawParentCSS))
                this.RawParentCSS = this.RawParentCSS.Replace("&#xD;", "\r").Replace("&#xA;", "\n");

            if (ClassSystem.IsNotEmpty(this.PoorScore))
                this.PoorScore = this.PoorScore.Replace("&#xD;", "\r").Replace("&#xA;", "\n");

            if (ClassSystem.IsNotEmpty(this.TableCol))
                this.TableCol = this.TableCol.Replace("&#xD;", "\r").Replace("&#xA;", "\n");

            if (ClassSystem.IsNotEmpty(this.TableRow))
                this.TableRow = this.TableRow.Replace("&#xD;", "\r").Replace("&#xA;", "\n");
        }

        /// <summary>
        /// Clones through a Serializer.Xml round trip, so the copy holds only what that
        /// serialization keeps. Any failure returns a blank element instead of throwing.
        /// </summary>
        public BlockCSSElement Copy()
        {
            try
            {
                return Serializer.Xml.Deserialize<BlockCSSElement>(Serializer.Xml.Serialize(this));
            }
            catch
            {
                return new BlockCSSElement();
            }
        }
    }
}
