/*
 * Presents a Chrome page's DOM nodes as IUIAutomationElement objects, so automation code can walk,
 * search and act on web content the same way it handles native UI elements. A root instance is
 * built from a ChromeHTMLDocument plus the browser's native automation element and copies
 * window-level properties from that element. Child instances are created on demand by the
 * navigation and search members. Each copies tag, selector, source index and bounding rectangle
 * from its HTML element and inherits window-level values from the element passed as its parent.
 * Searches use either a CSS selector query on the DOM or a recursive walk over childNodes that
 * tests a ChromeCondition. Static flags on ClassNativeElement change what construction and search
 * do, and actions, cookie and tab queries are passed to ChromeDriver, keyed by the element's
 * sourceIndex where needed.
 */
using ProcessAgent;
using ProcessAgent.AutomationHelpers;
using ProcessAgent.Automation;
using Helpers;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net;

namespace ProcessAgent.Automation
{
    /// <summary>
    /// Most UIA-style properties are plain values filled once at construction, while the
    /// CurrentInternet* document and text getters read through htmlElement on every access.
    /// </summary>
    public class ChromeNativeElement : IUIAutomationElement
    {
        /// <summary>
        /// Backing value for InternalType; the getter resolves it lazily whenever it equals
        /// InternalTypeEnum.Any.
        /// </summary>
        InternalTypeEnum _InternalType = 0;
        /// <summary>
        /// Cached parent; null means GetParent has not produced a parent yet.
        /// </summary>
        IUIAutomationElement _Parent;
        /// <summary>
        /// domElement is used for tree walking, selector queries, scripts and scrolling, and
        /// htmlElement for tag data, attributes and actions. Callers inside this class pass the
        /// same node for both; the root constructor sets only domElement and leaves htmlElement
        /// null.
        /// </summary>
        public IChromeHTMLDOMNode domElement { get; set; }
        public IChromeHTMLElement htmlElement { get; set; }
        /// <summary>
        /// Shared by every element created for one page; the root constructor writes Rectangle and
        /// Native onto it, and later elements read both when resolving parents and rectangles.
        /// </summary>
        public ChromeHTMLDocument Document { get; set; }
        /// <summary>
        /// Tries process-name detection first, then falls back to the shared
        /// ClassNativeElement.FindThisType, and caches whatever it gets. The setter lets child
        /// constructors copy the parent's value so children skip detection.
        /// </summary>
        public InternalTypeEnum InternalType { get { if (_InternalType == InternalTypeEnum.Any) { _InternalType = CorrectInternalType(); } if (_InternalType == InternalTypeEnum.Any) { _InternalType = ClassNativeElement.FindThisType; } return _InternalType; } set { _InternalType = value; } }
        /// <summary>
        /// GetParent's result is cached only when it is non-null; a null result returns
        /// Document.Native without caching, so the next read calls GetParent again.
        /// </summary>
        public IUIAutomationElement Parent { get { if (_Parent == null) { _Parent = GetParent(); } if (_Parent == null) { return Document?.Native; } return _Parent; } set { _Parent = value; } }
        /// <summary>
        /// Filled by Create from htmlElement.cssselector or by ReBuildCssSelector; a non-empty
        /// value makes GetParent return the document's native element instead of wrapping the DOM
        /// parent.
        /// </summary>
        public string CurrentInternetCssSelector { get; set; } = "";
        public string CurrentInternetSourceIndex { get; set; } = "";

        public string CurrentInternetId { get; set; } = "";
        public string CurrentInternetName { get; set; } = "";
        public string CurrentInternetHref { get; set; } = "";
        public string CurrentLocalizedControlType { get; set; } = "";
        public string CurrentName { get; set; } = "";
        public string CurrentAcceleratorKey { get; set; } = "";
        public string CurrentAccessKey { get; set; } = "";
        public string CurrentAutomationId { get; set; } = "";
        public string CurrentClassName { get; set; } = "";
        public string CurrentHelpText { get; set; } = "";
        public string CurrentItemType { get; set; } = "";
        public string CurrentFrameworkId { get; set; } = "";
        public string CurrentItemStatus { get; set; } = "";
        public Rectangle CurrentBoundingRectangle { get; set; } = Rectangle.Empty;
        /// <summary>
        /// Holds the rectangle that ChangeBoundingRectangle replaced, giving one step of history.
        /// </summary>
        public Rectangle LastBoundingRectangle { get; set; } = Rectangle.Empty;
        public string CurrentAriaRole { get; set; } = "";
        public string CurrentAriaProperties { get; set; } = "";
        public string CurrentProviderDescription { get; set; } = "";
        /// <summary>
        /// Child constructor: takes Document and InternalType from the parent and always runs the
        /// full Create, even when OnlyRectangle is set. A null parentelement throws on
        /// parentelement.Document. Parent is assigned before Create because Create copies the
        /// process id, window handle and similar values from Parent.
        /// </summary>
        public ChromeNativeElement(IChromeHTMLElement new_htmlElement, IChromeHTMLDOMNode new_domElement, ChromeNativeElement parentelement)
        {
            domElement = new_domElement;
            htmlElement = new_htmlElement;
            Parent = parentelement;
            Document = parentelement.Document;
            // Writing the field directly keeps the parent's already resolved type and skips
            // process-name detection for this element.
            _InternalType = parentelement.InternalType;
            Create();
        }
        /// <summary>
        /// Document-based constructor with no parent given, so Parent is resolved lazily through
        /// GetParent when Create first reads it.
        /// </summary>
        public ChromeNativeElement(IChromeHTMLElement new_htmlElement, IChromeHTMLDOMNode new_domElement, ChromeHTMLDocument documentelement)
        {
            domElement = new_domElement;
            htmlElement = new_htmlElement;
            Document = documentelement;
            // Light path: only CurrentBoundingRectangle is filled, so names, selector, source
            // index and the other properties keep their empty or zero defaults.
            if (ClassNativeElement.OnlyRectangle)
            {
                CreateLight();
            }
            else
            {
                Create();
            }
        }
        /// <summary>
        /// Root constructor: the document itself serves as domElement, and the screen rectangle and
        /// native browser element are stored on the shared document before any property is copied.
        /// Setting Parent to null leaves it to GetParent, which returns Document.Native because
        /// htmlElement is null here.
        /// </summary>
        public ChromeNativeElement(ChromeHTMLDocument document, IUIAutomationElement documentelement)
        {
            domElement = document;
            Document = document;
            Document.Rectangle = document.ScreenRectangle;
            Document.Native = documentelement;
            Parent = null;
            // Properties are copied in order, so an exception part way through leaves every later
            // property at its default and is otherwise ignored.
            try
            {
                CurrentBoundingRectangle = Document.Rectangle;
                CurrentProcessId = Document.Native.CurrentProcessId;
                CurrentControlType = Document.Native.CurrentControlType;
                CurrentLocalizedControlType = Document.Native.CurrentLocalizedControlType;
                // The name comes from the document's tagName rather than the native element;
                // GetParent and GetRawParent test for "HTML" to recognise the top.
                CurrentName = document.tagName;
                CurrentAcceleratorKey = Document.Native.CurrentAcceleratorKey;
                CurrentHasKeyboardFocus = Document.Native.CurrentHasKeyboardFocus;
                CurrentIsKeyboardFocusable = Document.Native.CurrentIsKeyboardFocusable;
                CurrentIsEnabled = Document.Native.CurrentIsEnabled;
                CurrentAutomationId = Document.Native.CurrentAutomationId;
                CurrentClassName = Document.Native.CurrentClassName;
                CurrentHelpText = Document.Native.CurrentHelpText;
                CurrentCulture = Document.Native.CurrentCulture;
                CurrentNativeWindowHandle = Document.Native.CurrentNativeWindowHandle;
                CurrentItemType = Document.Native.CurrentItemType;
                CurrentIsOffscreen = Document.Native.CurrentIsOffscreen;
                CurrentOrientation = Document.Native.CurrentOrientation;
                CurrentFrameworkId = Document.Native.CurrentFrameworkId;
                CurrentIsRequiredForForm = Document.Native.CurrentIsRequiredForForm;
                CurrentItemStatus = Document.Native.CurrentItemStatus;
                CurrentLabeledBy = null;
                CurrentAriaRole = "";
                CurrentAriaProperties = "";
                CurrentIsDataValidForForm = 1;
                CurrentControllerFor = null;
                CurrentDescribedBy = null;
                CurrentFlowsTo = null;
                CurrentProviderDescription = "";
            }
            catch { }
        }
        /// <summary>
        /// Maps the native browser window's process name, compared exactly and case-sensitively, to
        /// an enum value. It returns Any when there is no native element, when the process id is 0,
        /// when the name is not recognised, or when anything throws, and the InternalType getter
        /// then falls back to FindThisType.
        /// </summary>
        InternalTypeEnum CorrectInternalType()
        {
            //if returns InternalTypeEnum.Any then get the FindThisType
            try
            {
                if (Document?.Native == null) { return InternalTypeEnum.Any; }
                int? processid = Document?.Native.CurrentProcessId ?? 0;
                if (processid == 0) { return InternalTypeEnum.Any; }
                string processname = SystemInformation.GetProcessName(processid.Value);
                if (processname == "Google Chrome") { return InternalTypeEnum.Chrome; }
                if (processname == "Opera") { return InternalTypeEnum.Opera; }
                if (processname == "Yandex") { return InternalTypeEnum.Yandex; }
                if (processname == "Firefox") { return InternalTypeEnum.Firefox; }
                return InternalTypeEnum.Any;
            }
            catch { return InternalTypeEnum.Any; }
        }        
        /// <summary>
        /// Returns the document's native element for the root, for elements without DOM or HTML
        /// nodes, for an empty sourceIndex, for BODY and HEAD, and for any element that carries a
        /// CSS selector. Otherwise it wraps domElement.parentNode through the document constructor,
        /// so the OnlyRectangle light path applies, and copies this element's InternalType. For
        /// example, a SPAN with no selector inside a DIV yields a new DIV wrapper, while a DIV with
        /// selector "#main" yields Document.Native.
        /// </summary>
        public IUIAutomationElement GetParent()
        {
            if ((CurrentName == "HTML") || (domElement == null) || (htmlElement == null) || (htmlElement.sourceIndex == "") || (htmlElement != null && (htmlElement.tagName == "BODY" || htmlElement.tagName == "HEAD"))) { return Document?.Native; }
            // An element addressed by selector is treated as a direct child of the document for
            // parent navigation.
            if (CurrentInternetCssSelector.Length > 0) { return Document?.Native; }
            IChromeHTMLElement new_htmlElement = domElement.parentNode;
            IChromeHTMLDOMNode new_domElement = domElement.parentNode;
            if (new_htmlElement == null) { return Document?.Native; }
            // The object initializer runs after the constructor, so the new parent's Create has
            // already run before its InternalType is set. That Create may itself climb further
            // through GetParent.
            return new ChromeNativeElement(new_htmlElement, new_domElement, Document) { InternalType = InternalType };
        }
        public override string ToString() { return $"ChromeNativeElement: '{CurrentName}','{CurrentBoundingRectangle}','{CurrentClassName}'"; }
        /// <summary>
        /// Create sets this from htmlElement.currentIndex, and navigation and search callers then
        /// overwrite it with their own position count.
        /// </summary>
        public int CurrentIndex { get; set; }
        /// <summary>
        /// This and the following document getters return "" when there is no element, when its
        /// document is missing, or when reading through the bridge throws; nothing is stored.
        /// </summary>
        public string CurrentInternetTitle { get { try { return htmlElement != null && htmlElement.document != null ? htmlElement.document.title : ""; } catch { return ""; } } }
        public string CurrentInternetUrl { get { try { return htmlElement != null && htmlElement.document != null ? htmlElement.document.url : ""; } catch { return ""; } } }
        public string CurrentInternetReferrer { get { try { return htmlElement != null && htmlElement.document != null ? htmlElement.document.referrer : ""; } catch { return ""; } } }
        public string CurrentInternetReadyState { get { try { return htmlElement != null && htmlElement.document != null ? htmlElement.document.readyState : ""; } catch { return ""; } } }
        public string CurrentInternetCharset { get { try { return htmlElement != null && htmlElement.document != null ? htmlElement.document.charset : ""; } catch { return ""; } } }
        public string CurrentInternetDomain { get { try { return htmlElement != null && htmlElement.document != null ? htmlElement.document.domain : ""; } catch { return ""; } } }
        public string CurrentInternetProtocol { get { try { return htmlElement != null && htmlElement.document != null ? htmlElement.document.protocol : ""; } catch { return ""; } } }
        public string CurrentInternetCookie { get { try { return htmlElement != null && htmlElement.document != null ? htmlElement.document.Cookie : ""; } catch { return ""; } } }
        /// <summary>
        /// The text and HTML getters also turn a null value into "", so callers always get a
        /// string.
        /// </summary>
        public string CurrentInternetInnerText { get { try { return htmlElement != null && htmlElement.innerText != null ? htmlElement.innerText : ""; } catch { return ""; } } }
        public string CurrentInternetOuterText { get { try { return htmlElement != null && htmlElement.outerText != null ? htmlElement.outerText : ""; } catch { return ""; } } }
        public string CurrentInternetInnerHTML { get { try { return htmlElement != null && htmlElement.innerHTML != null ? htmlElement.innerHTML : ""; } catch { return ""; } } }
        public string CurrentInternetOuterHTML { get { try { return htmlElement != null && htmlElement.outerHTML != null ? htmlElement.outerHTML : ""; } catch { return ""; } } }
        public int CurrentProcessId { get; set; }
        public int CurrentControlType { get; set; }        
        public int CurrentHasKeyboardFocus { get; set; }
        public int CurrentIsKeyboardFocusable { get; set; }
        public int CurrentIsEnabled { get; set; }
        public int CurrentCulture { get; set; }
        public int CurrentIsControlElement { get; set; }
        public int CurrentIsContentElement { get; set; }
        public int CurrentIsPassword { get; set; }
        public uint CurrentNativeWindowHandle { get; set; }
        public int CurrentIsOffscreen { get; set; }
        public OrientationType CurrentOrientation { get; set; }
        public int CurrentIsRequiredForForm { get; set; }
        public IUIAutomationElement CurrentLabeledBy { get; set; }
        public int CurrentIsDataValidForForm { get; set; }
        public IUIAutomationElementArray CurrentControllerFor { get; set; }
        public IUIAutomationElementArray CurrentDescribedBy { get; set; }
        public IUIAutomationElementArray CurrentFlowsTo { get; set; }
        /// <summary>
        /// Every read builds a fresh wrapper that runs the full Create, so two reads give two
        /// distinct objects.
        /// </summary>
        public IUIAutomationElement FirstChild { get { return GetFirstChild(); } }
        IUIAutomationElement GetFirstChild()
        {
            try
            {
                // domElement.firstChild is read again for the null test and for each of the two
                // typed variables; every read goes through the property anew.
                if (domElement.firstChild == null) { return null; }
                IChromeHTMLElement new_htmlElement = domElement.firstChild;
                if (new_htmlElement == null) { return null; }
                IChromeHTMLDOMNode new_domElement = domElement.firstChild;
                // This element is passed as the constructor's parent, and the initializer
                // overrides the index that Create took from the HTML element.
                ChromeNativeElement result = new ChromeNativeElement(new_htmlElement, new_domElement, this) { CurrentIndex = 0 };
                return result;
            }
            catch { return null; }
        }
        public IUIAutomationElement LastChild { get { return GetLastChild(); } }
        IUIAutomationElement GetLastChild()
        {
            try
            {
                if (domElement.lastChild == null) { return null; }
                IChromeHTMLElement new_htmlElement = domElement.lastChild;
                if (new_htmlElement == null) { return null; }
                IChromeHTMLDOMNode new_domElement = domElement.lastChild;
                // The index is the position of the last entry in childNodes; with 5 child nodes it
                // is 4.
                ChromeNativeElement result = new ChromeNativeElement(new_htmlElement, new_domElement, this) { CurrentIndex = domElement.childNodes.Length - 1 };
                return result;
            }
            catch { return null; }
        }
        public IUIAutomationElement NextSibling { get { return GetNextSibling(); } }
        /// <summary>
        /// This element is passed as the constructor's parent, so the sibling takes Document,
        /// InternalType and window-level values from it. Its index is this index plus one and is
        /// computed locally, so 2 becomes 3.
        /// </summary>
        IUIAutomationElement GetNextSibling()
        {
            try
            {
                if (domElement.nextSibling == null) { return null; }
                IChromeHTMLElement new_htmlElement = domElement.nextSibling;
                if (new_htmlElement == null) { return null; }
                IChromeHTMLDOMNode new_domElement = domElement.nextSibling;
                ChromeNativeElement result = new ChromeNativeElement(new_htmlElement, new_domElement, this) { CurrentIndex = CurrentIndex + 1 };
                return result;
            }
            catch { return null; }
        }
        public IUIAutomationElement PreviousSibling { get { return GetPreviousSibling(); } }
        /// <summary>
        /// Mirrors GetNextSibling with the index decremented, so 3 becomes 2.
        /// </summary>
        IUIAutomationElement GetPreviousSibling()
        {
            try
            {
                if (domElement.previousSibling == null) { return null; }
                IChromeHTMLElement new_htmlElement = domElement.previousSibling;
                if (new_htmlElement == null) { return null; }
                IChromeHTMLDOMNode new_domElement = domElement.previousSibling;
                ChromeNativeElement result = new ChromeNativeElement(new_htmlElement, new_domElement, this) { CurrentIndex = CurrentIndex - 1 };
                return result;
            }
            catch { return null; }
        }
        /// <summary>
        /// Unlike GetParent, returns null at the top (HTML, missing nodes, empty sourceIndex or no
        /// parentNode) instead of the document's native element. It does not stop at BODY, HEAD or
        /// selector-carrying elements, passes this element as the constructor's parent, and sets
        /// the index to 0.
        /// </summary>
        public IUIAutomationElement GetRawParent()
        {
            try
            {
                if ((CurrentName == "HTML") || (domElement == null) || (htmlElement == null) || (htmlElement.sourceIndex == "")) { return null; }
                if (domElement.parentNode == null) { return null; }
                IChromeHTMLElement new_htmlElement = domElement.parentNode;
                if (new_htmlElement == null) { return null; }
                IChromeHTMLDOMNode new_domElement = domElement.parentNode;
                ChromeNativeElement result = new ChromeNativeElement(new_htmlElement, new_domElement, this) { CurrentIndex = 0 };
                return result;
            }
            catch { return null; }
        }
        /// <summary>
        /// Uses integer division for the centre, and Left or Right shift it by a quarter of the
        /// width. For a rectangle at (100,200) sized 80x30 the centre is (140,215), Left gives x
        /// 120 and Right gives x 160. An empty rectangle yields (0,0), and any other offset value
        /// returns the centre.
        /// </summary>
        public Point GetClickablePoint(ClickOffsetEnum clickOffset = ClickOffsetEnum.Center)
        {
            if (CurrentBoundingRectangle.IsEmpty){ return new Point(0, 0); }
            Point clickablepoint = new Point(CurrentBoundingRectangle.X + (CurrentBoundingRectangle.Width / 2), CurrentBoundingRectangle.Y + (CurrentBoundingRectangle.Height / 2));
            if (clickOffset == ClickOffsetEnum.Center) { return clickablepoint; }
            if (clickOffset == ClickOffsetEnum.Left) { int offset = CurrentBoundingRectangle.Width / 4; clickablepoint.X -= offset; }
            if (clickOffset == ClickOffsetEnum.Right) { int offset = CurrentBoundingRectangle.Width / 4; clickablepoint.X += offset; }
            return clickablepoint;
        }
        public void SetFocus() { }
        /// <summary>
        /// Converts the generic condition into a ChromeCondition; an exception while parsing or
        /// searching returns null.
        /// </summary>
        public IUIAutomationElement FindFirst(TreeScope scope, ConditionBase condition)
        {
            try
            {
                ChromeCondition newcondition = ChromeCondition.Parse(condition);
                return FindFirst(scope, newcondition, 0);
            }
            catch { return null; }
        }
        /// <summary>
        /// A non-empty CSS selector condition ignores scope and returns the first selector match
        /// below this node. Otherwise all direct children are tested first. With Descendants scope,
        /// each child is then wrapped again and searched recursively in order, so a match near the
        /// top wins over a deeper one in an earlier branch. An exception from one child skips only
        /// that child.
        /// </summary>
        IUIAutomationElement FindFirst(TreeScope scope, ChromeCondition chromecondition, int entry)
        {
            if (chromecondition.IsCssSelector){ string cssselector = chromecondition.CssSelector; if (cssselector.Length > 0) { return FindChildCssSelector(cssselector); } }
            ChromeHTMLElement[] childNodes = domElement.childNodes;
            if (childNodes == null || childNodes.Length == 0) { return null; }
            for (int i = 0; i < childNodes.Length; i++)
            {
                try
                {
                    IChromeHTMLElement new_htmlElement = childNodes[i];
                    if (new_htmlElement == null) { continue; }
                    IChromeHTMLDOMNode new_domElement = childNodes[i];
                    ChromeNativeElement element = new ChromeNativeElement(new_htmlElement, new_domElement, this);
                    element.CurrentIndex = i;
                    if (chromecondition.Success(element)) { return element; }
                }
                catch { }
            }
            // Recursion continues while entry is below 10. Starting at 0, the call at entry 10
            // still tests its children, so nodes up to 11 levels below the start are examined.
            if (scope == TreeScope.Descendants && entry < 10)
            {
                for (int i = 0; i < childNodes.Length; i++)
                {
                    try
                    {
                        IChromeHTMLElement new_htmlElement = childNodes[i];
                        if (new_htmlElement == null) { continue; }
                        IChromeHTMLDOMNode new_domElement = childNodes[i];
                        ChromeNativeElement element = new ChromeNativeElement(new_htmlElement, new_domElement, this);
                        element.CurrentIndex = i;
                        IUIAutomationElement found = element.FindFirst(scope, chromecondition, entry + 1);
                        if (found != null) { return found; }
                    }
                    catch { }
                }
            }
            return null;
        }
        /// <summary>
        /// Returns null rather than an empty array for an empty selector, for no matches, or on
        /// exception. Under OnlyCount each match adds a null entry instead of a wrapper, so callers
        /// get the count without running Create for every match.
        /// </summary>
        ChromeNativeElement[] FindAllChildCssSelector(string cssselector)
        {
            if (cssselector.Length == 0) { return null; }
            List<ChromeNativeElement> resultlist = new List<ChromeNativeElement>();
            try
            {
                ChromeHTMLElement[] new_htmlElements = domElement.Get_FromCssSelector(cssselector);
                if (new_htmlElements.Length == 0) { return null; }
                foreach (ChromeHTMLElement new_htmlElement in new_htmlElements)
                {
                    if (ClassNativeElement.OnlyCount) {resultlist.Add(null); continue; }
                    IChromeHTMLElement element2 = new_htmlElement;
                    IChromeHTMLDOMNode new_domElement = new_htmlElement;
                    ChromeNativeElement element = new ChromeNativeElement(element2, new_domElement, this);
                    resultlist.Add(element);
                }
                return resultlist.ToArray();
            }
            catch { }
            return null;
        }
        /// <summary>
        /// Wraps only the first node returned by the selector query; null for an empty selector, no
        /// matches or any exception.
        /// </summary>
        ChromeNativeElement FindChildCssSelector(string cssselector)
        {
            if (cssselector.Length == 0) { return null; }
            try
            {
                ChromeHTMLElement[] new_htmlElements = domElement.Get_FromCssSelector(cssselector);
                if (new_htmlElements == null || new_htmlElements.Length == 0) { return null; }
                IChromeHTMLElement new_htmlElement = new_htmlElements[0];
                IChromeHTMLDOMNode new_domElement = new_htmlElements[0];
                ChromeNativeElement element = new ChromeNativeElement(new_htmlElement, new_domElement, this);
                return element;
            }
            catch { }
            return null;
        }
        /// <summary>
        /// Null or blank inputs become "0", and text that Convert.ToInt32 rejects throws and is
        /// caught, returning null. For example, (" 2 ", "") looks up row 2, column 0. The lookup
        /// itself is done by domElement.Get_FromTableRowCol.
        /// </summary>
        public ChromeNativeElement FromTableRowCol(string tableRow, string tableCol)
        {
            try
            {
                tableRow = (tableRow ?? "").Trim();
                tableCol = (tableCol ?? "").Trim();
                if (tableRow.Length == 0) { tableRow = "0"; }
                if (tableCol.Length == 0) { tableCol = "0"; }
                int row = Convert.ToInt32(tableRow ?? "");
                int col = Convert.ToInt32(tableCol ?? "");
                ChromeHTMLElement new_htmlElement = domElement.Get_FromTableRowCol(row, col);
                if (new_htmlElement == null) { return null; }
                IChromeHTMLElement element2 = new_htmlElement;
                IChromeHTMLDOMNode new_domElement = new_htmlElement;
                ChromeNativeElement element = new ChromeNativeElement(element2, new_domElement, this);
                return element;
            }
            catch { }
            return null;
        }
        /// <summary>
        /// Failure here returns an empty array, not null, unlike FindFirst.
        /// </summary>
        public IUIAutomationElementArray FindAll(TreeScope scope, ConditionBase condition)
        {
            try
            {
                ChromeCondition newcondition = ChromeCondition.Parse(condition);
                return FindAll(scope, newcondition, 0);
            }
            catch { return new IUIAutomationElementArray(); }
        }
        /// <summary>
        /// A non-empty CSS selector returns all selector matches and ignores scope; under OnlyCount
        /// these entries are nulls. The child walk is pre-order: each matching child is added
        /// before its own descendants, and one wrapper serves both the test and the recursion.
        /// Recursion continues while entry is below ClassNativeElement.CountEntryDescendant, so a
        /// limit of 3 tests nodes up to 4 levels down. An exception for a child drops only what
        /// that child had not yet added.
        /// </summary>
        IUIAutomationElementArray FindAll(TreeScope scope, ChromeCondition chromecondition, int entry)
        {
            IUIAutomationElementArray resultelements = new IUIAutomationElementArray();
            ChromeHTMLElement[] childNodes;
            if (chromecondition.IsCssSelector)
            {
                string cssselector = chromecondition.CssSelector;
                if (cssselector.Length > 0)
                {
                    ChromeNativeElement[] iuiElements = FindAllChildCssSelector(cssselector);
                    // Both branches return here, so a null from the selector query gives an empty
                    // array.
                    if (iuiElements != null) { resultelements.AddRange(iuiElements); return resultelements; }
                    return resultelements;
                }
            }
            childNodes = domElement.childNodes;
            if (childNodes == null || childNodes.Length == 0) { return resultelements; }
            for (int i = 0; i < childNodes.Length; i++)
            {
                try
                {
                    IChromeHTMLElement new_htmlElement = childNodes[i];
                    if (new_htmlElement == null) { continue; }
                    IChromeHTMLDOMNode new_domElement = childNodes[i];
                    ChromeNativeElement element = new ChromeNativeElement(new_htmlElement, new_domElement, this);
                    element.CurrentIndex = i;
                    if (chromecondition.Success(element)) { resultelements.Add(element); }
                    if (scope == TreeScope.Descendants && entry < ClassNativeElement.CountEntryDescendant) { resultelements.AddRange(element.FindAll(scope, chromecondition, entry + 1)); }
                }
                catch { }
            }
            return resultelements;
        }
        /// <summary>
        /// Maps numeric property IDs to this element's values. Flags stored as ints are returned as
        /// booleans by comparing with 1, so any other stored value reads as false. The 50000-range
        /// IDs expose the CurrentInternet* values, several of which are read live, and 50018 and
        /// 50019 both return CurrentName. Any unlisted ID throws Exception("Not supported").
        /// </summary>
        public object GetCurrentPropertyValue(int propertyId)
        {
            switch (propertyId)
            {
                case 30002: return CurrentProcessId;
                case 30003: return CurrentControlType;
                case 30004: return CurrentLocalizedControlType;
                case 30005: return CurrentName;
                case 30006: return CurrentAcceleratorKey;
                case 30007: return CurrentAccessKey;
                case 30008: return CurrentHasKeyboardFocus == 1;
                case 30009: return CurrentIsKeyboardFocusable == 1;
                case 30010: return CurrentIsEnabled == 1;
                case 30011: return CurrentAutomationId;
                case 30012: return CurrentClassName;
                case 30013: return CurrentHelpText;
                case 30015: return CurrentCulture;
                case 30020: return CurrentNativeWindowHandle;
                case 30021: return CurrentItemType;
                case 30022: return CurrentIsOffscreen == 1;
                case 30023: return CurrentOrientation;
                case 30024: return CurrentFrameworkId;
                case 30025: return CurrentIsRequiredForForm == 1;
                case 30026: return CurrentItemStatus;
                case 30001: return CurrentBoundingRectangle;
                case 30018: return CurrentLabeledBy;
                case 30101: return CurrentAriaRole;
                case 30102: return CurrentAriaProperties;
                case 30103: return CurrentIsDataValidForForm == 1;
                case 30104: return CurrentControllerFor;
                case 30105: return CurrentDescribedBy;
                case 30106: return CurrentFlowsTo;
                case 30107: return CurrentProviderDescription;

                case 50000: return CurrentInternetCssSelector;
                case 50001: return CurrentInternetSourceIndex;
                case 50002: return CurrentIndex;
                case 50003: return CurrentInternetId;
                case 50004: return CurrentInternetName;
                case 50005: return CurrentInternetHref;
                case 50006: return CurrentInternetTitle;
                case 50007: return CurrentInternetUrl;
                case 50008: return CurrentInternetReferrer;
                case 50009: return CurrentInternetReadyState;
                case 50010: return CurrentInternetCharset;
                case 50011: return CurrentInternetDomain;
                case 50012: return CurrentInternetProtocol;
                case 50013: return CurrentInternetCookie;
                case 50014: return CurrentInternetInnerText;
                case 50015: return CurrentInternetOuterText;
                case 50016: return CurrentInternetInnerHTML;
                case 50017: return CurrentInternetOuterHTML;
                case 50018: return CurrentName;
                case 50019: return CurrentName;
                default:
                    throw new Exception("Not supported");
            }
        }
        /// <summary>
        /// Exceptions from the typing call are not caught here and reach the caller.
        /// </summary>
        internal void SimulateTyping(string text, bool selectall) { htmlElement.SimulateTyping(text, selectall); }
        /// <summary>
        /// Runs the script through the DOM node with the given wait; any exception returns null, so
        /// a failure looks the same as a null reply.
        /// </summary>
        public string ExecScript(string code, int timeWait)
        {
            try { return domElement.execScript(code, timeWait); }
            catch { }
            return null;
        }
        /// <summary>
        /// Fetches the raw cookies for the tab and url, turns each into a System.Net.Cookie and
        /// returns the list serialized by Serializer.Binary. It returns null when there is no raw
        /// data or the outer step fails. A cookie whose fields fail to parse or assign is dropped
        /// alone.
        /// </summary>
        public string GetCookies(long tabindex, string url)
        {
            try
            {
                CookieRawData[] cookiesraw = ChromeDriver.Get_cookies(tabindex,url);
                if (cookiesraw == null) { return null; }
                List<Cookie> cookies = new List<Cookie>();
                foreach (CookieRawData cookieraw in cookiesraw)
                {
                    try
                    {
                        // Expiry defaults to the current local time when the raw date cannot be
                        // parsed.
                        DateTime valid = DateTime.Now;
                        try
                        {
                            string expirationdate = cookieraw.expirationDate;
                            // Keeps only the whole-seconds part before '.' or ','; "1234.56"
                            // becomes 1234 seconds after the Unix epoch. DateTimeOffset.DateTime
                            // then gives that UTC clock time with an unspecified Kind.
                            if (expirationdate.Contains(".")) { expirationdate = expirationdate.Split('.')[0]; }
                            if (expirationdate.Contains(",")) { expirationdate = expirationdate.Split(',')[0]; }
                            valid = DateTimeOffset.FromUnixTimeSeconds(long.Parse(expirationdate)).DateTime;
                        }
                        catch { }
                        Cookie cookie = new Cookie();
                        cookie.Name = cookieraw.name;
                        cookie.Value = cookieraw.value;
                        cookie.Domain = cookieraw.domain;
                        cookie.Path = cookieraw.path;
                        cookie.Expires = valid;
                        // bool.Parse accepts only true or false text in any letter case; any other
                        // value throws and drops just this cookie.
                        cookie.Discard = bool.Parse(cookieraw.session);
                        cookie.Secure = bool.Parse(cookieraw.secure);
                        cookie.HttpOnly = bool.Parse(cookieraw.httpOnly);
                        cookies.Add(cookie);
                    }
                    catch { }
                }
                return Serializer.Binary.Serialize(cookies);
            }
            catch { }
            return null;
        }
        /// <summary>
        /// Converts each cookie with CookieRawData.Fill and skips any that throw. Nothing is sent
        /// unless at least one converted, and a null list throws in the loop and is swallowed.
        /// </summary>
        public void SetCookies(string url, List<Cookie> listcookies)
        {
            try
            {
                List<CookieRawData> cookieslist = new List<CookieRawData>();
                foreach (Cookie cookie in listcookies)
                {
                    try
                    {
                        CookieRawData cookieraw = new CookieRawData();
                        cookieraw.Fill(cookie);
                        cookieslist.Add(cookieraw);
                    }
                    catch { }
                }
                if (cookieslist.Count > 0) { ChromeDriver.Set_cookies(url, cookieslist.ToArray()); }
            }
            catch { }
        }
        /// <summary>
        /// Names are joined into one string, so ["a","b"] is sent as "a|||b"; a null list throws in
        /// string.Join and is swallowed.
        /// </summary>
        public void RemoveCookies(string url, List<string> listnames)
        {
            try
            {
                ChromeDriver.Remove_cookies(url, string.Join("|||", listnames));
            }
            catch { }
        }
        /// <summary>
        /// Returns ChromeDriver's raw tab text unchanged, or null on failure.
        /// </summary>
        public string GetAllUrlTitleTab()
        {
            try { return ChromeDriver.GET_allUrlTitleTab(); }
            catch { }
            return null;
        }
        /// <summary>
        /// Same as GetAllUrlTitleTab for the current tab only.
        /// </summary>
        public string GetUrlTitleTab()
        {
            try { return ChromeDriver.GET_currentUrlTitleTab(); }
            catch { }
            return null;
        }
        /// <summary>
        /// Returns "" on failure rather than null, unlike the neighbouring getters.
        /// </summary>
        public string GetDocumentStatus()
        {
            try
            {
                return domElement.GetReadyState();
            }
            catch { }
            return "";
        }
        /// <summary>
        /// The type is matched after ToLower. "text" writes the value attribute on INPUT elements
        /// and innerText on others, and an unrecognised type changes nothing. A null type throws on
        /// ToLower and is swallowed, so nothing is written.
        /// </summary>
        public void SetText(string text, string type, string attributeName)
        {
            try
            {
                type = type.ToLower();
                if (type == "text")
                {
                    if (htmlElement.tagName.ToUpper() == "INPUT")
                    {
                        htmlElement.setAttribute("value", text);
                    }
                    else
                    {
                        htmlElement.innerText = text;
                    }
                }
                else if (type == "class") { htmlElement.setAttribute("class", text); }
                else if (type == "innerhtml") { htmlElement.setAttribute("innerHTML", text); }
                else if (type == "innertext") { htmlElement.innerText = text; }
                else if (type == "href") { htmlElement.setAttribute("href", text); }
                else if (type == "attribute") { htmlElement.setAttribute(attributeName, text); }
            }
            catch { }
        }
        /// <summary>
        /// Null on any failure from the HTML element.
        /// </summary>
        public string GetRelativeCssSelector(string checkcssselector)
        {
            try { return htmlElement.GetRelativeCssSelector(checkcssselector); }
            catch { return null; }
        }
        /// <summary>
        /// Only the exact, case-sensitive action "Click" triggers a click through htmlElement;
        /// other actions do nothing.
        /// </summary>
        public void SimulateMessages(Point clickablePoint, string action)
        {
            try
            {
                if (action == "Click") { htmlElement.SimulateClick(); }
            }
            catch { }
        }
        public string GetAnchorCssSelector(string maincssselector)
        {
            try { return htmlElement.GetAnchorCssSelector(maincssselector); }
            catch { return null; }
        }
        /// <summary>
        /// Clears the static IgnoreCssSelector flag so GetCssSelector builds a selector, then
        /// restores the earlier value in finally even on failure. Because the flag is static,
        /// anything reading it during the call sees false. On failure the stored selector keeps its
        /// old value. A new non-empty selector changes what later uncached GetParent calls return.
        /// </summary>
        public void ReBuildCssSelector()
        {
            bool ignore = ClassNativeElement.IgnoreCssSelector;
            try
            {
                ClassNativeElement.IgnoreCssSelector = false;
                string cssselector = htmlElement.GetCssSelector();
                CurrentInternetCssSelector = cssselector;
            }
            catch { }
            finally { ClassNativeElement.IgnoreCssSelector = ignore; }
        }
        /// <summary>
        /// The type is passed through unchanged; "" on failure.
        /// </summary>
        public string SaveImage(int type)
        {
            string result = "";
            try { result=htmlElement.SaveImage(type); }
            catch { }
            return result;
        }       
        /// <summary>
        /// "return" goes to GetParent, "enter" to the first child, and "back" and "forward" to the
        /// siblings; any other command returns null. The result is null whenever it is not a
        /// ChromeNativeElement, for example when GetParent falls back to a document native element
        /// of another type.
        /// </summary>
        internal IUIAutomationElement MoveCursor(string command)
        {
            try
            {
                ChromeNativeElement newelement = this;
                if (command == "return") { newelement = newelement.GetParent() as ChromeNativeElement; if (newelement == null) { return null; } return newelement; }
                if (command == "enter") { newelement = newelement.GetFirstChild() as ChromeNativeElement; if (newelement == null) { return null; } return newelement; }
                if (command == "back") { newelement = newelement.PreviousSibling as ChromeNativeElement; if (newelement == null) { return null; } return newelement; }
                if (command == "forward") { newelement = newelement.NextSibling as ChromeNativeElement; if (newelement == null) { return null; } return newelement; }
                return null;
            }
            catch { return null; }
        }
        /// <summary>
        /// Unrecognised types are read as an attribute of that name, so "title" reads
        /// getAttribute("title"). "index" returns the position count set by navigation or search,
        /// and "parenttext" reads the parent element's innerText. Any exception leaves "".
        /// </summary>
        public string GetText(string type, string attributeName)
        {
            string result = "";
            try
            {
                type = type.ToLower();
                if (type == "text")
                {
                    if (htmlElement.tagName.ToUpper() == "INPUT")
                    {
                        result = htmlElement.getAttribute("value");
                    }
                    else
                    {
                        result = htmlElement.innerText;
                    }
                }
                else if (type == "value") { result = htmlElement.getAttribute("value"); }
                else if (type == "name") { result = htmlElement.getAttribute("name"); }
                else if (type == "id") { result = htmlElement.getAttribute("id"); }
                else if (type == "index") { result = CurrentIndex.ToString(); }
                else if (type == "class") { result = htmlElement.getAttribute("class"); }
                else if (type == "innerhtml") { result = htmlElement.innerHTML; }
                else if (type == "innertext") { result = htmlElement.innerText; }
                else if (type == "parenttext") { result = htmlElement.parentElement.innerText; }
                else if (type == "outerhtml") { result = htmlElement.outerHTML; }
                else if (type == "href") { result = htmlElement.getAttribute("href"); }
                else if (type == "attribute") { result = htmlElement.getAttribute(attributeName); }
                else { result = htmlElement.getAttribute(type); }
            }
            catch { }
            return result;
        }
        /// <summary>
        /// ChromeDriver returns one string that is split on "|||", so "x|||y" gives ["x","y"].
        /// StringSplitOptions.None keeps empty parts, so an empty reply gives one empty string. Any
        /// failure gives an empty array.
        /// </summary>
        internal string[] GetSelectValues()
        {
            try
            {
                List<string> resultlist = new List<string>();
                string[] arraystrings = ChromeDriver.GET_SelectValues(htmlElement.sourceIndex).Split(new string[] { "|||" }, StringSplitOptions.None);
                resultlist.AddRange(arraystrings);
                return resultlist.ToArray();
            }
            catch { }
            return new string[0];
        }
        /// <summary>
        /// Same reply format and failure handling as GetSelectValues.
        /// </summary>
        internal string[] GetAlternateSelectors()
        {
            try
            {
                List<string> resultlist = new List<string>();
                string[] arraystrings = ChromeDriver.GET_AlternateSelectors(htmlElement.sourceIndex).Split(new string[] { "|||" }, StringSplitOptions.None);
                resultlist.AddRange(arraystrings);
                return resultlist.ToArray();
            }
            catch { }
            return new string[0];
        }
        /// <summary>
        /// Each top-level JSON value is stored as its JToken text, so {"tag":"DIV","n":3} gives
        /// "DIV" and "3". If the reply is not a JSON object, the first block fails and only
        /// sourceIndex is set.
        /// </summary>
        internal Dictionary<string, string> GetSnapshot()
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            try
            {
                var jsonObj = Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(ChromeDriver.GET_Snapshot(htmlElement.sourceIndex));
                foreach (KeyValuePair<string, Newtonsoft.Json.Linq.JToken> item in jsonObj) { result[item.Key ?? ""] = (string)$"{item.Value}"; }
            }
            catch { }
            // Set last, so it overwrites any sourceIndex key from the snapshot and is present even
            // when parsing failed.
            try {result["sourceIndex"] = htmlElement.sourceIndex;}
            catch { }
            return result;
        }
        /// <summary>
        /// Unlike most members, nothing is caught here; driver or conversion exceptions reach the
        /// caller.
        /// </summary>
        internal bool SelectOption(string text)
        {
            return ClassSystem.ToBoolean(ChromeDriver.SET_setOption(htmlElement.sourceIndex, text));
        }
        /// <summary>
        /// Only the immediately previous rectangle is kept; two calls in a row lose the first one.
        /// </summary>
        internal void ChangeBoundingRectangle(int x, int y, int width, int height)
        {
            LastBoundingRectangle = CurrentBoundingRectangle;
            CurrentBoundingRectangle = new Rectangle(x, y, width, height);
        }
        internal bool ConditionEquals(ConditionBase condition)
        {
            return false;
        }
        /// <summary>
        /// Fills only the rectangle, which may scroll the page and call the driver; used by the
        /// document constructor when OnlyRectangle is set.
        /// </summary>
        public void CreateLight()
        {
            CurrentBoundingRectangle = GetBoundingRectangle(htmlElement);
        }
        /// <summary>
        /// Selector and name are assigned before Parent is first read, because Parent may call
        /// GetParent, which reads them. With the document constructor that read can build ancestor
        /// wrappers one by one until one reaches a stop condition. An exception is logged, and
        /// fields assigned before it keep their values.
        /// </summary>
        void Create()
        {
            try
            {
                CurrentInternetCssSelector = htmlElement.cssselector ?? "";
                CurrentName = htmlElement.tagName;
                CurrentClassName = htmlElement.className ?? "";
                CurrentBoundingRectangle = GetBoundingRectangle(htmlElement);
                CurrentControlType = GetControlType(htmlElement);
                CurrentInternetSourceIndex = htmlElement.sourceIndex;
                CurrentIndex = htmlElement.currentIndex;
                CurrentInternetId = htmlElement.id ?? "";
                CurrentInternetName = htmlElement.name ?? "";
                CurrentInternetHref = htmlElement.href ?? "";
                // When no parent can be resolved, the remaining properties stay at defaults,
                // including an empty CurrentAutomationId.
                if (Parent == null) { return; }
                CurrentProcessId = Parent.CurrentProcessId;
                CurrentLocalizedControlType = "";
                CurrentAcceleratorKey = "";
                CurrentHasKeyboardFocus = 1;
                CurrentIsKeyboardFocusable = 1;
                CurrentIsEnabled = 1;
                CurrentHelpText = "";
                CurrentCulture = Parent.CurrentCulture;
                CurrentIsControlElement = 1;
                CurrentIsContentElement = 1;
                CurrentIsPassword = 0;
                CurrentNativeWindowHandle = Parent.CurrentNativeWindowHandle;
                CurrentItemType = "";
                CurrentIsOffscreen = Parent.CurrentIsOffscreen;
                CurrentOrientation = Parent.CurrentOrientation;
                CurrentFrameworkId = Parent.CurrentFrameworkId;
                CurrentIsRequiredForForm = Parent.CurrentIsRequiredForForm;
                CurrentItemStatus = "";
                CurrentLabeledBy = null;
                CurrentAriaRole = "";
                CurrentAriaProperties = "";
                CurrentIsDataValidForForm = 1;
                CurrentControllerFor = null;
                CurrentDescribedBy = null;
                CurrentFlowsTo = null;
                CurrentProviderDescription = "";
                // Combines selector, source index and, when present, the class in brackets before
                // hashing. Selector "div.x", source index "12" and class "x" give
                // ClassSystem.ToMD5("div.x12 [x]").
                CurrentAutomationId = CurrentInternetCssSelector + CurrentInternetSourceIndex;
                if (CurrentClassName.Length>0) { CurrentAutomationId += @" [" + CurrentClassName + "]"; }
                CurrentAutomationId = ClassSystem.ToMD5(CurrentAutomationId);
            }
            catch (Exception ex) { App.cLog.WriteProcessLog(ex.ToString(), "ChromeNativeElement_Create", ""); }
        }
        /// <summary>
        /// Scroll errors are swallowed and the caller is not told.
        /// </summary>
        internal void ScrollPage(int offsetX, int offsetY) { try { domElement.scrollPage(offsetX, offsetY); } catch { } }
        /// <summary>
        /// Maps tag names, in any letter case, to numeric control-type codes. OL, UL and LI share
        /// one code, and a null element or an unlisted tag gets the same code as DIV.
        /// </summary>
        int GetControlType(IChromeHTMLElement html)
        {
            if (html == null) { return 24; }
            switch (html.tagName.ToUpper())
            {
                case "DIV": return 24;
                case "A": return 57;
                case "OL": return 23;
                case "UL": return 23;
                case "LI": return 23;
                case "INPUT": return 34;
                case "BUTTON": return 9;
                default: return 24;
            }
        }
        /// <summary>
        /// With IgnoreRectangle set, returns Rectangle.Empty without touching the page. Otherwise
        /// it scrolls the element into view unless IgnoreScroll is set, so building wrappers can
        /// move the page. It then asks ChromeDriver for "left,top,right,bottom" with App.Scale. A
        /// reply that is blank, does not have four parts, is non-numeric or non-finite, or is
        /// inverted gives Rectangle.Empty.
        /// </summary>
        Rectangle GetBoundingRectangle(IChromeHTMLElement html)
        {
            if (ClassNativeElement.IgnoreRectangle) { return Rectangle.Empty; }
            if (!ClassNativeElement.IgnoreScroll)
            {
                html.ScrollIntoView();
            }
            double scalefactor = App.Scale;
            string result = ChromeDriver.GET_BoundingClientRect(html.sourceIndex, scalefactor);
            if (string.IsNullOrWhiteSpace(result)) { return Rectangle.Empty; }
            string[] arrayvalues = result.Split(',');
            if (arrayvalues.Length != 4) { return Rectangle.Empty; }
            var ic = System.Globalization.CultureInfo.InvariantCulture;
            var ns = System.Globalization.NumberStyles.Float;
            if (!double.TryParse(arrayvalues[0], ns, ic, out double left) ||
                !double.TryParse(arrayvalues[1], ns, ic, out double top) ||
                !double.TryParse(arrayvalues[2], ns, ic, out double right) ||
                !double.TryParse(arrayvalues[3], ns, ic, out double bottom) ||
                !double.IsFinite(left) || !double.IsFinite(top) || !double.IsFinite(right) || !double.IsFinite(bottom) ||
                right < left || bottom < top)
            {
                return Rectangle.Empty;
            }

            // The display scale is taken from the native element's rectangle, or from the document
            // rectangle when there is no native element. For example, "10.5,20,110.5,70" becomes a
            // 100x50 RectangleF at (10.5,20) before conversion with the document origin and both
            // scales.
            double documentScale = MacDisplayScale.GetBackingScaleFactor(Document.Native?.CurrentBoundingRectangle ?? Document.Rectangle);
            PointF viewportOrigin = new PointF(Document.Rectangle.X, Document.Rectangle.Y);
            return ChromeCoordinateConverter.ToOverlayRectangle(
                new RectangleF(
                    (float)left,
                    (float)top,
                    (float)(right - left),
                    (float)(bottom - top)),
                viewportOrigin,
                documentScale,
                scalefactor);
        }
    }
}
