/*
 * Models a whole selector: optional context parts plus two ordered element lists, UIElement and
 * CSSElement. Both lists are arrays. Most mutators build a List, change it and store a fresh
 * array, so a caller holding the old array keeps the old contents. GetElements presents both lists
 * as one sequence, UI elements first. Index-based removal uses that combined numbering, and
 * SetElements rebuilds both lists from such a sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace ProcessAgent
{
    // <Selector>
    //    <UIElement Index="0" Text="Диспетчер подписки" ID="" Name="" ClassName="TItemSelForm" CrotrolType="Window " />
    //    <UIElement Index="0" Text="Выбрать ВСЕ" ID="" Name="" ClassName="TBitBtn" CrotrolType="Button" />
    //    <UIElement Index="0" Text="" ID="" Name="" ClassName="TButton" CrotrolType="Button" />
    // </Selector>
    [XmlRoot("Selector")]
    public class BlockSelector
    {
        [XmlElement("RemoteRDP")]
        public BlockRemoteRDP RemoteRDP { get; set; }

        [XmlElement("Process")]
        public BlockProcess Process { get; set; }

        [XmlElement("Variable")]
        public BlockVariable Variable { get; set; }

        [XmlElement("Cursor")]
        public BlockCursor Cursor { get; set; }

        /// <summary>
        /// The order of these elements matters, because the combined index used by GetElements and
        /// RemoveAtElement follows it.
        /// </summary>
        [XmlElement("UIElement")]
        public BlockUIElement[] UIElement { get; set; }

        [XmlElement("CSSElement")]
        public BlockCSSElement[] CSSElement { get; set; }

        [XmlElement("Additional")]
        public BlockAdditional Additional { get; set; }

        public BlockSelector() { }

        /// <summary>
        /// Clones through a Serializer.Xml round trip. A failure yields an empty selector, which
        /// looks the same as a successful copy of an empty source.
        /// </summary>
        public BlockSelector Copy()
        {
            try
            {
                return Serializer.Xml.Deserialize<BlockSelector>(Serializer.Xml.Serialize(this));
            }
            catch
            {
                return new BlockSelector();
            }
        }

        /// <summary>
        /// Returns an empty string instead of throwing when serialization fails.
        /// </summary>
        public string ToXML()
        {
            try
            {
                return Serializer.Xml.Serialize(this);
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Looks only in UIElement. A null list or an index outside 0..Length-1 gives null, so
        /// index 3 on two elements returns null.
        /// </summary>
        public BlockUIElement GetUIElement(int index)
        {
            BlockUIElement[] elements = this.UIElement;

            if (elements == null || index < 0 || index >= elements.Length)
                return null;

            return elements[index];
        }

        /// <summary>
        /// Describes the first element flagged IsBad, checking UI elements before CSS elements. The
        /// fields are joined with spaces, trimmed at the ends and wrapped in braces. For example,
        /// Name "OK", ClassName "TButton", ControlType "Button" and Index "0" give "{ OK TButton
        /// Button 0 }". With nothing flagged it returns the process name, or "" when there is no
        /// process.
        /// </summary>
        public string GetStringBadBlock()
        {
            if (this.UIElement != null && this.UIElement.Length != 0)
            {
                foreach (BlockUIElement element in this.UIElement)
                {
                    if (element.IsBad)
                    {
                        string str = $"{element.Id} {element.Name} {element.ClassName} {element.ControlType} {element.Index} {element.Text} {element.States} {element.HelpText}".Trim();
                        return "{ " + str + " }";
                    }
                }
            }

            if (this.CSSElement != null && this.CSSElement.Length != 0)
            {
                foreach (BlockCSSElement element in this.CSSElement)
                {
                    if (element.IsBad)
                    {
                        string str = $"{element.CSS} {element.Attribute} {element.ParentIndent} {element.Index} {element.Text}".Trim();
                        return "{ " + str + " }";
                    }
                }
            }

            if (this.Process != null)
            {
                return this.Process.Name ?? "";
            }

            return "";
        }

        /// <summary>
        /// Uses the position within CSSElement alone, not the combined index. It expects CSSElement
        /// to be non-null and the index to be non-negative. An index at or past the end changes
        /// nothing but still replaces the array.
        /// </summary>
        public void RemoveCSSElementAt(int index)
        {
            List<BlockCSSElement> elements = new List<BlockCSSElement>();
            elements.AddRange(this.CSSElement);
            if (index < elements.Count)
            {
                elements.RemoveAt(index);
            }
            this.CSSElement = elements.ToArray();
        }

        /// <summary>
        /// Appends by reference, so the selector shares the caller's object; CopyElement appends a
        /// clone instead. A null list is first replaced by an empty array.
        /// </summary>
        public void AddUIElement(BlockUIElement element)
        {
            if (this.UIElement == null)
            {
                BlockUIElement[] blockUIElements;
                this.UIElement = blockUIElements = new BlockUIElement[0];
            }

            List<BlockUIElement> elements = new List<BlockUIElement>();
            elements.AddRange(this.UIElement);
            elements.Add(element);
            this.UIElement = elements.ToArray();
        }

        public void AddCSSElement(BlockCSSElement element)
        {
            if (this.CSSElement == null)
            {
                BlockCSSElement[] blockCSSElements;
                this.CSSElement = blockCSSElements = new BlockCSSElement[0];
            }

            List<BlockCSSElement> elements = new List<BlockCSSElement>();
            elements.AddRange(this.CSSElement);
            elements.Add(element);
            this.CSSElement = elements.ToArray();
        }

        /// <summary>
        /// Routes the element by runtime type. An element of any other type is ignored.
        /// </summary>
        public void AddElement(BlockBaseElement element)
        {
            if (element is BlockUIElement UIelement)
                this.AddUIElement(UIelement);

            if (element is BlockCSSElement CSSelement)
                this.AddCSSElement(CSSelement);
        }

        /// <summary>
        /// Routes the element like AddElement. The index counts within the target list only.
        /// </summary>
        public void InsertElement(int index, BlockBaseElement element)
        {
            if (element is BlockUIElement UIelement)
                this.InsertUIElement(index, UIelement);

            if (element is BlockCSSElement CSSelement)
                this.InsertCSSElement(index, CSSelement);
        }

        /// <summary>
        /// Appends a clone, so later edits to the source do not reach the selector. If cloning
        /// fails, a blank element is appended.
        /// </summary>
        public void CopyElement(BlockBaseElement element)
        {
            if (element is BlockUIElement UIelement)
                this.AddUIElement(UIelement.Copy());

            if (element is BlockCSSElement CSSelement)
                this.AddCSSElement(CSSelement.Copy());
        }

        /// <summary>
        /// Inserts before the element at index. Any index outside 0..Count-1, including Count or a
        /// negative value, appends instead, so index 5 into three elements puts the new one last.
        /// </summary>
        public void InsertUIElement(int index, BlockUIElement element)
        {
            if (this.UIElement == null)
            {
                BlockUIElement[] blockUIElements;
                this.UIElement = blockUIElements = new BlockUIElement[0];
            }

            List<BlockUIElement> elements = new List<BlockUIElement>();
            elements.AddRange(this.UIElement);
            if (index >= 0 && index < elements.Count)
                elements.Insert(index, element);
            else
                elements.Add(element);

            this.UIElement = elements.ToArray();
        }

        public void InsertCSSElement(int index, BlockCSSElement element)
        {
            if (this.CSSElement == null)
            {
                BlockCSSElement[] blockCSSElements;
                this.CSSElement = blockCSSElements = new BlockCSSElement[0];
            }

            List<BlockCSSElement> elements = new List<BlockCSSElement>();
            elements.AddRange(this.CSSElement);
            if (index >= 0 && index < elements.Count)
                elements.Insert(index, element);
            else
                elements.Add(element);

            this.CSSElement = elements.ToArray();
        }

        /// <summary>
        /// List.Remove uses reference equality here, because neither element class overrides
        /// Equals. A Copy of an element is therefore not found, and nothing happens.
        /// </summary>
        public void RemoveElement(BlockBaseElement element)
        {
            try
            {
                if (this.UIElement != null && element is BlockUIElement UIelement)
                {
                    List<BlockUIElement> elements = this.UIElement.ToList();
                    elements.Remove(UIelement);
                    this.UIElement = elements.ToArray();
                }

                if (this.CSSElement != null && element is BlockCSSElement CSSelement)
                {
                    List<BlockCSSElement> elements = this.CSSElement.ToList();
                    elements.Remove(CSSelement);
                    this.CSSElement = elements.ToArray();
                }
            }
            catch { }
        }

        /// <summary>
        /// Removes by combined index. Indices below the UI count address UIElement, and the rest
        /// address CSSElement after subtracting that count. With 2 UI and 3 CSS elements, index 3
        /// removes CSSElement[1], while 5 or -1 does nothing.
        /// </summary>
        public void RemoveAtElement(int index)
        {
            try
            {
                int uiCount = this.UIElement?.Length ?? 0;
                int cssCount = this.CSSElement?.Length ?? 0;
                int totalCount = uiCount + cssCount;

                if (index >= 0 && index < totalCount)
                {
                    if (index < uiCount)
                    {
                        List<BlockUIElement> elements = this.UIElement.ToList();
                        elements.RemoveAt(index);
                        this.UIElement = elements.ToArray();
                    }
                    else
                    {
                        index -= uiCount;
                        if (index < cssCount)
                        {
                            List<BlockCSSElement> elements = this.CSSElement.ToList();
                            elements.RemoveAt(index);
                            this.CSSElement = elements.ToArray();
                        }
                    }
                }
            }
            catch { }
        }





        /// <summary>
        /// Swaps the element with a neighbour in its own list and returns true on success. Moving
        /// down reverses the pair that starts at the element. Moving up first steps back one, so in
        /// [A,B,C] moving B up gives [B,A,C]. Moving the last element down makes Reverse fail, and
        /// the catch then returns false. An element that is not in the list also gives false.
        /// </summary>
        public bool MoveElement(BlockBaseElement element, bool isup)
        {
            try
            {
                if (this.UIElement != null && element is BlockUIElement UIelement)
                {
                    List<BlockUIElement> elements = this.UIElement.ToList();
                    int index = elements.IndexOf(UIelement);
                    if (isup)
                        index--;

                    if (index < 0 || index >= elements.Count)
                        return false;

                    elements.Reverse(index, 2);
                    this.UIElement = elements.ToArray();
                    return true;
                }

                if (this.CSSElement != null && element is BlockCSSElement CSSelement)
                {
                    List<BlockCSSElement> elements = this.CSSElement.ToList();
                    int index = elements.IndexOf(CSSelement);
                    if (isup)
                        index--;

                    if (index < 0 || index >= elements.Count)
                        return false;

                    elements.Reverse(index, 2);
                    this.CSSElement = elements.ToArray();
                    return true;
                }
            }
            catch { }

            return false;
        }

        /// <summary>
        /// Appends every array entry in order. listelements must not be null.
        /// </summary>
        public void AddCSSElement(BlockCSSElement[] listelements)
        {
            if (this.CSSElement == null)
            {
                BlockCSSElement[] blockCSSElements;
                this.CSSElement = blockCSSElements = new BlockCSSElement[0];
            }

            List<BlockCSSElement> elements = new List<BlockCSSElement>();
            elements.AddRange(this.CSSElement);
            elements.AddRange(listelements);
            this.CSSElement = elements.ToArray();
        }

        /// <summary>
        /// Appends first, because the column name uses the new length. The name is the resource
        /// text tColumn followed by that count, so the third CSS element gets tColumn plus "3". An
        /// unset or empty ColumnAttribute becomes "InnerText".
        /// </summary>
        public void AddCSSElementWithColumn(BlockCSSElement csselement)
        {
            if (this.CSSElement == null)
            {
                this.CSSElement = new BlockCSSElement[0];
            }

            List<BlockCSSElement> elements = new List<BlockCSSElement>();
            elements.AddRange(this.CSSElement);
            elements.Add(csselement);
            this.CSSElement = elements.ToArray();

            csselement.ColumnName = Properties.Resources.tColumn + $"{this.CSSElement.Length}";
            if (csselement.ColumnAttribute == null || csselement.ColumnAttribute.Length == 0)
                csselement.ColumnAttribute = "InnerText";
        }

        /// <summary>
        /// Replaces CSSElement[0] in place, keeping the same array, and takes no column settings
        /// from the old element. With no CSS elements it appends through AddCSSElementWithColumn,
        /// which names the column.
        /// </summary>
        public void SetMainCSSElement(BlockCSSElement csselement)
        {
            if (this.CSSElement == null || this.CSSElement.Length == 0)
            {
                AddCSSElementWithColumn(csselement);
                return;
            }

            this.CSSElement[0] = csselement;
        }

        /// <summary>
        /// The array is new but holds the same element objects, UI elements first. This order
        /// defines the combined index.
        /// </summary>
        public BlockBaseElement[] GetElements()
        {
            try
            {
                List<BlockBaseElement> elements = new List<BlockBaseElement>();

                if (this.UIElement != null)
                    elements.AddRange(this.UIElement);

                if (this.CSSElement != null)
                    elements.AddRange(this.CSSElement);

                return elements.ToArray();
            }
            catch
            {
                return [];
            }
        }

        /// <summary>
        /// Clears both lists, then re-adds each element by type. Null input leaves both lists null,
        /// and other types are dropped. Because GetElements lists UI before CSS, any interleaving
        /// in the input is lost on the next read.
        /// </summary>
        public void SetElements(BlockBaseElement[] elementsbase)
        {
            this.UIElement = null;
            this.CSSElement = null;

            if (elementsbase == null)
                return;

            foreach (BlockBaseElement element in elementsbase)
            {
                if (element is BlockUIElement UIelement)
                    this.AddUIElement(UIelement);

                if (element is BlockCSSElement CSSelement)
                    this.AddCSSElement(CSSelement);
            }
        }

        /// <summary>
        /// Keeps only UI elements whose ControlType is exactly "Window". Because it rebuilds
        /// through SetElements, it also clears every CSS element. When UIElement is null it returns
        /// early and the CSS elements stay.
        /// </summary>
        public void RemoveNoWindow()
        {
            if (this.UIElement == null)
                return;

            List<BlockBaseElement> elements = new List<BlockBaseElement>();
            foreach (BlockUIElement UIelement in this.UIElement)
            {
                if (UIelement.ControlType == "Window")
                    elements.Add(UIelement);
            }

            this.SetElements(elements.ToArray());
        }

        /// <summary>
        /// Keeps only elements whose Enabled is explicitly true. A missing or unparsable Enabled
        /// attribute counts as disabled.
        /// </summary>
        public void RemoveDisabled()
        {
            BlockBaseElement[] elements = this.GetElements();
            List<BlockBaseElement> newelements = new List<BlockBaseElement>();

            foreach (BlockBaseElement element in elements)
            {
                if (element.Enabled.HasValue && element.Enabled.Value == true)
                    newelements.Add(element);
            }

            SetElements(newelements.ToArray());
        }

        /// <summary>
        /// Builds a selector with process "chrome" and one CSS element parsed from the element's
        /// cssselector. The CSS element is added even when Parse fails.
        /// </summary>
        internal static BlockSelector Create(AutomationHelpers.ChromeHTMLElement element)
        {
            BlockSelector blockSelector = new BlockSelector
            {
                Process = new BlockProcess { Name = "chrome" }
            };

            BlockCSSElement cssElement = new BlockCSSElement();
            cssElement.Parse(element.cssselector);

            blockSelector.AddCSSElement(cssElement);
            return blockSelector;
        }

        internal void UnShieldValues()
        {
            if (this.UIElement != null && this.UIElement.Length > 0)
            {
                for (int n = 0; n < this.UIElement.Length; n++)
                    this.UIElement[n].UnShieldValues();
            }

            if (this.CSSElement != null && this.CSSElement.Length > 0)
            {
                for (int n = 0; n < this.CSSElement.Length; n++)
                    this.CSSElement[n].UnShieldValues();
            }
        }

        /// <summary>
        /// The comparison is case-sensitive, so Mode "cv" gives false.
        /// </summary>
        internal bool IsCV()
        {
            if (Process != null && Process.Mode == "CV")
                return true;

            return false;
        }

        /// <summary>
        /// Hidden from serialization so that the elements are not written twice. Each get returns a
        /// new array, so editing that array does not change the selector. Each set replaces both
        /// lists.
        /// </summary>
        [XmlIgnore]
        internal BlockBaseElement[] Elements
        {
            get
            {
                return GetElements();
            }
            set
            {
                SetElements(value);
            }
        }
    }
}
