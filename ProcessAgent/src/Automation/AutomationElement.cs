using MyShapes;
using ProcessAgent.AutomationHelpers;
using SherpaAXUI;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using Process = System.Diagnostics.Process;

namespace ProcessAgent.Automation
{
    /// <summary>
    /// Wraps one native control, either a desktop control (DesktopNativeElement) or a browser node
    /// (ChromeNativeElement), and sends each operation to the matching native type. An operation
    /// that has no meaning for the wrapped type returns null, "", false, -1 or an empty value, or
    /// does nothing.
    /// </summary>
    public class AutomationElement
    {
        public IUIAutomationElement NativeElement;
        public AutomationHelpers.ConditionFactory ConditionFactory;
        public AutomationHelpers.ClassValvaRioData ValvaRioData;
        private AutomationElement _Parent;
        internal BlockSelector Selector;
        internal string[] AlternateSelectors;

        public override string ToString()
        {
            return NativeElement != null ? NativeElement.ToString() : "NativeElement is empty";
        }

        public Point OffsetCursorPosition { get; set; } = Point.Empty;

        public AutomationElement(IUIAutomationElement nativeElement)
        {
            NativeElement = nativeElement;
            ConditionFactory = new AutomationHelpers.ConditionFactory();
        }

        public System.Drawing.Rectangle BoundingRectangle
        {
            get
            {
                return NativeElement != null ? NativeElement.CurrentBoundingRectangle : System.Drawing.Rectangle.Empty;
            }
        }

        public int Index
        {
            get
            {
                return NativeElement != null ? NativeElement.CurrentIndex : -1;
            }
        }

        public int ProcessId
        {
            get
            {
                return NativeElement != null ? NativeElement.CurrentProcessId : -1;
            }
        }

        public string AutomationId
        {
            get
            {
                return NativeElement != null ? NativeElement.CurrentAutomationId : "";
            }
        }

        public int ControlType
        {
            get
            {
                return NativeElement != null ? NativeElement.CurrentControlType : -1;
            }
        }

        /// <summary>
        /// Has no null check: when NativeElement is null this throws instead of returning a
        /// default. The same holds for FindAll, FindFirst and SetFocus.
        /// </summary>
        public Point GetClickablePoint(ClickOffsetEnum clickOffset = ClickOffsetEnum.Center)
        {
            return this.NativeElement.GetClickablePoint(clickOffset);
        }


        /// <summary>
        /// The parent is looked up once and cached. The setter can replace the cached value, and
        /// then the native tree is not asked again.
        /// </summary>
        public AutomationElement Parent
        {
            get
            {
                try
                {
                    if (_Parent != null)
                        return _Parent;

                    // Any failure while reading or wrapping the native parent gives null instead
                    // of an exception. A null result is not cached, so the next read tries again.
                    var parent = NativeElement.Parent;
                    _Parent = AutomationElementConverter.WrapNativeElement(parent);
                    return _Parent;
                }
                catch
                {
                    return null;
                }
            }
            set
            {
                _Parent = value;
            }
        }

        public bool IsEmpty
        {
            get
            {
                if (NativeElement is EmptyNativeElement)
                    return true;

                return false;
            }
        }

        public bool IsDesktop
        {
            get
            {
                if (NativeElement is DesktopNativeElement)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Right now true exactly for browser nodes, whichever browser they come from (Chrome,
        /// Opera, Yandex or Firefox).
        /// </summary>
        public bool IsInternet
        {
            get
            {
                if (IsChromeElement)
                    return true;

                return false;
            }
        }

        public bool IsChromeElement
        {
            get
            {
                if (NativeElement is ChromeNativeElement)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// True only for a desktop element whose control type is Application. A browser node never
        /// counts, whatever its control type.
        /// </summary>
        public bool IsApplication
        {
            get
            {
                if (NativeElement is DesktopNativeElement NativeDesktopElement
                    && NativeDesktopElement.CurrentControlType == (int)SherpaAXUI.AXRole.Application)
                    return true;


                return false;
            }
        }
        public bool IsChrome
        {
            get
            {
                if (NativeElement is ChromeNativeElement NativeChromeElement
                && NativeChromeElement.InternalType == InternalTypeEnum.Chrome)
                    return true;


                return false;
            }
        }
        public bool IsOpera
        {
            get
            {
                if (NativeElement is ChromeNativeElement NativeChromeElement
                    && NativeChromeElement.InternalType == InternalTypeEnum.Opera)
                    return true;


                return false;
            }
        }

        public bool IsYandex
        {
            get
            {
                if (NativeElement is ChromeNativeElement NativeChromeElement
                    && NativeChromeElement.InternalType == InternalTypeEnum.Yandex)
                    return true;


                return false;
            }
        }
        public bool IsFirefox
        {
            get
            {
                if (NativeElement is ChromeNativeElement NativeChromeElement
                    && NativeChromeElement.InternalType == InternalTypeEnum.Firefox)
                    return true;


                return false;
            }
        }

        /// <summary>
        /// Unlike Parent, this is never cached and it uses NativeToManaged rather than
        /// WrapNativeElement. It returns null for other native types and when a call throws.
        /// </summary>
        public AutomationElement RawParent
        {
            get
            {
                try
                {
                    if (NativeElement is ChromeNativeElement NativeChromeElement)
                        return AutomationElementConverter.NativeToManaged(NativeChromeElement.Parent);

                    if (NativeElement is DesktopNativeElement NativeDesktopElement)
                        return AutomationElementConverter.NativeToManaged(NativeDesktopElement.Parent);
                }
                catch
                {

                }

                return null;
            }
        }

        /// <summary>
        /// The checks run in a fixed order. Any element that is not one of the four browser kinds,
        /// including an empty element, is reported as Desktop.
        /// </summary>
        public InternalTypeEnum InternalType
        {
            get
            {
                if (IsChrome)
                    return InternalTypeEnum.Chrome;

                if (IsOpera)
                    return InternalTypeEnum.Opera;

                if (IsYandex)
                    return InternalTypeEnum.Yandex;

                if (IsFirefox)
                    return InternalTypeEnum.Firefox;

                return InternalTypeEnum.Desktop;
            }
        }

        /// <summary>
        /// Only browser nodes can look up table cells. Failures and a missing cell both give null.
        /// </summary>
        internal AutomationElement FromTableRowCol(string tableRow, string tableCol)
        {
            try
            {
                IUIAutomationElement element = null;
                if (NativeElement is ChromeNativeElement NativeChromeElement)
                    element = NativeChromeElement.FromTableRowCol(tableRow, tableCol);

                if (element != null)
                    return AutomationElementConverter.WrapNativeElement(element);

            }
            catch
            {

            }
            return null;
        }

        public AutomationElement[] FindAll(TreeScope treeScope, AutomationHelpers.ConditionBase condition)
        {
            return AutomationElementConverter.NativeArrayToManaged(this.NativeElement.FindAll(treeScope, condition));
        }

        public AutomationElement FindFirst(TreeScope treeScope, AutomationHelpers.ConditionBase condition)
        {
            return AutomationElementConverter.NativeToManaged(this.NativeElement.FindFirst(treeScope, condition));
        }

        public AutomationElement FindFirstChild()
        {
            return FindFirst(TreeScope.Children, new AutomationHelpers.TrueCondition());
        }

        public AutomationElement FindFirstChild(string automationId)
        {
            return FindFirst(TreeScope.Children, ConditionFactory.ByAutomationId(automationId));
        }

        public AutomationElement FindFirstChild(AutomationHelpers.ConditionBase condition)
        {
            return FindFirst(TreeScope.Children, condition);
        }


        public AutomationElement FindFirstChild(Func<ConditionFactory, AutomationHelpers.ConditionBase> newConditionFunc)
        {
            var condition = newConditionFunc(ConditionFactory);
            return FindFirstChild(condition);
        }


        public AutomationElement[] FindAllChildren()
        {
            return FindAll(TreeScope.Children, new AutomationHelpers.TrueCondition());
        }

        public AutomationElement[] FindAllChildren(AutomationHelpers.ConditionBase condition)
        {
            return FindAll(TreeScope.Children, condition);
        }

        public AutomationElement[] FindAllChildren(Func<ConditionFactory, AutomationHelpers.ConditionBase> newConditionFunc)
        {
            var condition = newConditionFunc(ConditionFactory);
            return FindAllChildren(condition);
        }


        public AutomationElement FindFirstDescendant()
        {
            return FindFirst(TreeScope.Descendants, new AutomationHelpers.TrueCondition());
        }

        public AutomationElement FindFirstDescendant(string automationId)
        {
            return FindFirst(TreeScope.Descendants, ConditionFactory.ByAutomationId(automationId));
        }

        public AutomationElement FindFirstDescendant(AutomationHelpers.ConditionBase condition)
        {
            return FindFirst(TreeScope.Descendants, condition);
        }


        public AutomationElement FindFirstDescendant(Func<ConditionFactory, AutomationHelpers.ConditionBase> newConditionFunc)
        {
            var condition = newConditionFunc(ConditionFactory);
            return FindFirstDescendant(condition);
        }

        public AutomationElement[] FindAllDescendants()
        {
            return FindAll(TreeScope.Descendants, new AutomationHelpers.TrueCondition());
        }

        public AutomationElement[] FindAllDescendants(AutomationHelpers.ConditionBase condition)
        {
            return FindAll(TreeScope.Descendants, condition);
        }

        public AutomationElement[] FindAllDescendants(Func<ConditionFactory, AutomationHelpers.ConditionBase> newConditionFunc)
        {
            var condition = newConditionFunc(ConditionFactory);
            return FindAllDescendants(condition);
        }



        public void SimulateTyping(string text, bool selectall)
        {
            if (NativeElement is ChromeNativeElement NativeChromeElement)
                NativeChromeElement.SimulateTyping(text, selectall);
        }

        /// <summary>
        /// Errors are swallowed and give "". A desktop element uses only type, and attributeName is
        /// ignored.
        /// </summary>
        public string GetText(string type, string attributeName = "")
        {
            try
            {
                if (NativeElement is ChromeNativeElement NativeChromeElement)
                    return NativeChromeElement.GetText(type, attributeName);

                if (NativeElement is DesktopNativeElement NativeDesktopElement)
                    return NativeDesktopElement.GetText(type);

            }
            catch
            {

            }

            return "";
        }

        /// <summary>
        /// Only browser nodes are read. The "checked" attribute must equal "true" ignoring case; a
        /// missing attribute or a read error gives false.
        /// </summary>
        internal bool GetChecked()
        {
            try
            {
                if (NativeElement is ChromeNativeElement NativeChromeElement)
                    return NativeChromeElement.GetText("attribute", "checked").ToLower() == "true";

            }
            catch
            {

            }

            return false;
        }

        /// <summary>
        /// This does not ask the element about focus. It is true for every browser node and false
        /// for everything else.
        /// </summary>
        internal bool GetFocused()
        {
            try
            {
                if (NativeElement is ChromeNativeElement)
                {
                    return true;
                }

            }
            catch
            {

            }

            return false;
        }


        /// <summary>
        /// Returns null when the element is not a browser node. The cookie and tab methods below
        /// work the same way.
        /// </summary>
        public string ExecScript(string code, int timeWait)
        {
            if (NativeElement is ChromeNativeElement NativeChromeElement)
                return NativeChromeElement.ExecScript(code, timeWait);

            return null;
        }

        public void ScrollPage(int OffsetX, int OffsetY)
        {
            if (NativeElement is ChromeNativeElement NativeChromeElement)
                NativeChromeElement.ScrollPage(OffsetX, OffsetY);

        }

        public string GetCookies(long tabindex, string url)
        {
            if (NativeElement is ChromeNativeElement NativeChromeElement)
                return NativeChromeElement.GetCookies(tabindex, url);

            return null;
        }

        public void SetCookies(string url, List<System.Net.Cookie> listcookies)
        {
            if (NativeElement is ChromeNativeElement NativeChromeElement)
                NativeChromeElement.SetCookies(url, listcookies);

        }

        public void RemoveCookies(string url, List<string> listnames)
        {
            if (NativeElement is ChromeNativeElement NativeChromeElement)
                NativeChromeElement.RemoveCookies(url, listnames);

        }

        public string GetAllUrlTitleTab()
        {
            if (NativeElement is ChromeNativeElement NativeChromeElement)
                return NativeChromeElement.GetAllUrlTitleTab();

            return null;
        }

        public string GetUrlTitleTab()
        {
            if (NativeElement is ChromeNativeElement NativeChromeElement)
                return NativeChromeElement.GetUrlTitleTab();

            return null;
        }


        /// <summary>
        /// useclick is passed on only for desktop elements, and attributeName only for browser
        /// nodes. Any other native type ignores the call.
        /// </summary>
        public void SetText(string text, string type, string attributeName = "", bool useclick = false)
        {
            if (NativeElement is ChromeNativeElement NativeChromeElement)
                NativeChromeElement.SetText(text, type, attributeName);
            else if (NativeElement is DesktopNativeElement NativeDesktopElement)
                NativeDesktopElement.SetText(text, type, useclick);

        }

        public bool SelectOption(string text)
        {
            if (NativeElement is ChromeNativeElement NativeChromeElement)
                return NativeChromeElement.SelectOption(text);
            return false;
        }

        internal string GetStates()
        {
            return GetText("states", "");
        }
        public string SaveImageInternet(int type)
        {
            if (NativeElement is ChromeNativeElement NativeChromeElement)
                return NativeChromeElement.SaveImage(type);
            return "";
        }

        public string[] GetSelectValues()
        {
            if (NativeElement is ChromeNativeElement NativeChromeElement)
                return NativeChromeElement.GetSelectValues();
            return new string[] { };
        }

        /// <summary>
        /// Skipped while IgnoreScroll is set. GetChromeNativeElement sets that flag only while it
        /// runs. SetFocus always calls the native element.
        /// </summary>
        public virtual void Focus()
        {
            if (!ClassNativeElement.IgnoreScroll)
                SetFocus();
        }

        public void SetFocus()
        {
            NativeElement.SetFocus();
        }



        public Dictionary<string, string> GetSnapshot()
        {
            if (NativeElement is ChromeNativeElement NativeChromeElement)
                return NativeChromeElement.GetSnapshot();

            if (NativeElement is DesktopNativeElement NativeDesktopElement)
                return NativeDesktopElement.GetSnapshot();

            return null;
        }


        /// <summary>
        /// Moves to a neighbouring element as the command says. Returns null when there is no such
        /// element or the native type is neither desktop nor browser.
        /// </summary>
        public AutomationElement MoveCursor(string command)
        {
            if (NativeElement is ChromeNativeElement NativeChromeElement)
            {
                var nativeElement = NativeChromeElement.MoveCursor(command);
                if (nativeElement == null)
                    return null;

                return AutomationElementConverter.NativeToManaged(nativeElement);
            }

            if (NativeElement is DesktopNativeElement NativeDesktopElement)
            {
                var nativeElement = NativeDesktopElement.MoveCursor(command);
                if (nativeElement == null)
                    return null;

                return AutomationElementConverter.NativeToManaged(nativeElement);
            }

            return null;
        }

        public void ExpandCollapse(string action)
        {
            if (NativeElement is DesktopNativeElement NativeDesktopElement)
                NativeDesktopElement.ExpandCollapse(action);

        }

        /// <summary>
        /// Builds a fresh selector without storing it in Selector. Unlike BuildSelector it adds no
        /// "MainWindowProcess" fallback for an empty selector, and it returns null on any failure.
        /// </summary>
        public BlockSelector ReBuildSelector()
        {
            try
            {

                if (IsInternet)
                {
                    // For a browser element the CSS selector is rebuilt first, so that Generate
                    // and GetAdditional below work from the current CSS path.
                    if (NativeElement is ChromeNativeElement NativeChromeElement)
                        NativeChromeElement.ReBuildCssSelector();
                }

                var selector = new BlockSelector();
                selector.Process = GetBlockProcess();
                selector.Elements = ClassBuildElement.Generate(this, ref selector);
                selector.Additional = ClassBuildElement.GetAdditional(this);

                // CalculatedDescendant is static state on ClassBuildElement that Generate fills
                // in. It has to be read right after Generate, and it is written into the selector
                // only when it is positive.
                if (ClassBuildElement.CalculatedDescendant > 0)
                    selector.Process.Descendant = ClassBuildElement.CalculatedDescendant.ToString();

                return selector;
            }
            catch
            {
                return null;
            }

        }





        /// <summary>
        /// Returns null for elements that are not web elements, and an empty array when the current
        /// CSS selector is null or "".
        /// </summary>
        internal BlockCSSElement[] GetBlockCSSElement()
        {
            if (!IsInternet)
                return null;

            var array = new List<BlockCSSElement>();

            if (!string.IsNullOrEmpty(this.NativeElement.CurrentInternetCssSelector))
            {
                var blocks = BlockCSSElement.ParseBlocks(this.NativeElement.CurrentInternetCssSelector);
                array.AddRange(blocks);
            }

            return array.ToArray();
        }


        /// <summary>
        /// Returns the process part of a selector. It always returns an object: Name is "" and
        /// FullPath is null when the process id is 0 or the process cannot be read.
        /// </summary>
        private BlockProcess GetBlockProcess()
        {
            var process = new BlockProcess();
            process.Name = "";
            process.FullPath = null;

            try
            {
                if (NativeElement.CurrentProcessId == 0)
                    return process;

                var p = Process.GetProcessById(NativeElement.CurrentProcessId);
                process.Name = SystemInformation.GetProcessName(p.Id);

                // The executable path is read only when IncludeFullPath is set. MainModule can
                // throw for processes this agent cannot access, and the catch below then keeps the
                // name that was already set.
                if (ClassNativeElement.IncludeFullPath)
                    process.FullPath = p.MainModule.FileName;

                return process;
            }
            catch
            {
                return process;
            }
        }



        /// <summary>
        /// Builds the selector stored in Selector. Errors are logged and not thrown, so after a
        /// failure Selector can be partly filled.
        /// </summary>
        public void BuildSelector()
        {
            try
            {
                if (MainHelpers.Paths.IsSelectorTest)
                    App.cLog.WriteLog(" ------ BuildSelector ------ ");

                Selector = new BlockSelector();
                Selector.Process = GetBlockProcess();
                Selector.Elements = ClassBuildElement.Generate(this, ref Selector);
                Selector.Additional = ClassBuildElement.GetAdditional(this);


                // An empty selector would locate nothing, so a single element with class
                // "MainWindowProcess" is added to point it at the process's main window.
                if (Selector.IsEmpty())
                    Selector.AddUIElement(new BlockUIElement { ClassName = "MainWindowProcess" });

                if (ClassBuildElement.CalculatedDescendant > 0)
                    Selector.Process.Descendant = ClassBuildElement.CalculatedDescendant.ToString();
                
            }
            catch (Exception ex)
            {
                App.cLog.WriteProcessLog("BuildSelector: " + ex.ToString());
            }
        }


        /// <summary>
        /// An element with an empty rectangle, including one whose native element is null, is not
        /// highlighted.
        /// </summary>
        public void DrawHighlight(int timeout = 0, string message = "")
        {
            var rect = this.BoundingRectangle;

            if (!rect.IsEmpty)
                App.SpyAgentLocator.Show(rect, timeout, message);
        }


        public void DrawHighlightTransparent(int timeout = 0, string message = "")
        {
        }


        public string GetRelativeCssSelector(string checkcssselector)
        {
            if (NativeElement is ChromeNativeElement NativeChromeElement)
                return NativeChromeElement.GetRelativeCssSelector(checkcssselector);

            return null;
        }

        public string GetAnchorCssSelector(string maincssselector)
        {
            if (NativeElement is ChromeNativeElement NativeChromeElement)
                return NativeChromeElement.GetAnchorCssSelector(maincssselector);

            return null;
        }


        /// <summary>
        /// Equality is decided by the UI automation Compare call and not by reference. GetHashCode
        /// uses the native element's hash, so two wrappers that Compare calls equal but that hold
        /// different native objects can get different hash codes.
        /// </summary>
        public bool Equals(AutomationElement other)
        {
            if (other == null)
                return false;

            return App.cWork.UIAutomation.Compare(this, other);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as AutomationElement);
        }

        public override int GetHashCode()
        {
            return NativeElement != null ? NativeElement.GetHashCode() : 0;
        }


        /// <summary>
        /// Builds a display label. For a desktop element it uses the first non-empty value of name,
        /// class name and automation id, followed by the localized control type in brackets. A
        /// browser node gives the bare value or the numeric control type. "Unknown" is returned on
        /// error or for other native types.
        /// </summary>
        public string GetNameForExplorer()
        {
            try
            {

                if (NativeElement is DesktopNativeElement NativeDesktopElement)
                {
                    var name = NativeDesktopElement.CurrentName ?? "";
                    var classname = NativeDesktopElement.CurrentClassName ?? "";
                    var automaid = NativeDesktopElement.CurrentAutomationId ?? "";

                    
                    if (!string.IsNullOrEmpty(name))
                        return $"{name} ({NativeDesktopElement.CurrentLocalizedControlType})";

                    if (!string.IsNullOrEmpty(classname))
                        return $"{classname} ({NativeDesktopElement.CurrentLocalizedControlType})";

                    if (!string.IsNullOrEmpty(automaid))
                        return $"{automaid} ({NativeDesktopElement.CurrentLocalizedControlType})";


                    return NativeDesktopElement.CurrentLocalizedControlType;
                }

                if (NativeElement is ChromeNativeElement NativeChromeElement)
                {

                    var name = NativeChromeElement.CurrentName ?? "";
                    var classname = NativeChromeElement.CurrentClassName ?? "";
                    var automaid = NativeChromeElement.CurrentAutomationId ?? "";


                    if (!string.IsNullOrEmpty(name))
                        return $"{name ?? ""}";

                    if (!string.IsNullOrEmpty(classname))
                        return $"{classname ?? ""}";

                    if (!string.IsNullOrEmpty(automaid))
                        return $"{automaid ?? ""}";

                    return this.ControlType.ToString(); ;
                }

            }
            catch
            {

            }

            return "Unknown";
        }

        public AutomationElement GetParentInternet()
        {
            try
            {
                if (NativeElement is ChromeNativeElement NativeChromeElement)
                {
                    var native = NativeChromeElement.GetRawParent();
                    if (native == null)
                        return null;

                    return AutomationElementConverter.WrapNativeElement(native);
                }
            }
            catch
            {

            }

            return null;
        }


        public BlockAdditional GetAdditional()
        {
            try
            {
                return ClassBuildElement.GetAdditional(this);
            }
            catch
            {
                return null;
            }
        }


        public void CreateNonDesktopElement(InternalTypeEnum findType, bool isWriteSelector = true)
        {
        }


        /// <summary>
        /// Copies only the non-empty native properties into a selector element. The index is kept
        /// only when it is 0 or more, so -1 ("no index") is left out.
        /// </summary>
        internal BlockUIElement GetBlockUIElement()
        {
            BlockUIElement uielement = new BlockUIElement();

            if (NativeElement.CurrentAutomationId.IsNotEmpty())
                uielement.Id = NativeElement.CurrentAutomationId;

            if (NativeElement.CurrentName.IsNotEmpty())
                uielement.Name = NativeElement.CurrentName;

            if (NativeElement.CurrentClassName.IsNotEmpty())
                uielement.ClassName = NativeElement.CurrentClassName;

            if (NativeElement.CurrentIndex >= 0)
                uielement.Index = NativeElement.CurrentIndex.ToString();

            if (NativeElement.CurrentLocalizedControlType.IsNotEmpty())
                uielement.ControlType = NativeElement.CurrentLocalizedControlType;

            if (NativeElement.CurrentHelpText.IsNotEmpty())
                uielement.HelpText = NativeElement.CurrentHelpText;


            return uielement;
        }


        /// <summary>
        /// Fills AlternateSelectors only for browser nodes. For other types the field keeps
        /// whatever it held before, which may be null.
        /// </summary>
        public void GetAlternateSelectors()
        {
            if (NativeElement is ChromeNativeElement NativeChromeElement)
                AlternateSelectors = NativeChromeElement.GetAlternateSelectors();

        }


        /// <summary>
        /// Turns a screen point over a browser render area into the page element under that point.
        /// Returns the render element itself when no page element is hit, and null when the element
        /// is not a browser node or a call throws.
        /// </summary>
        internal IUIAutomationElement GetChromeNativeElement(Point point)
        {
            // This sets IgnoreScroll in the shared FindElementFlag for this lookup only; the
            // previous flags are put back when it finishes.
            var previousFindElementFlag = ClassNativeElement.FindElementFlag;
            ClassNativeElement.FindElementFlag |= FindElementEnum.IgnoreScroll;

            try
            {
                if (this.NativeElement is ChromeNativeElement NativeElement)
                {

                    var renderRect = NativeElement.CurrentBoundingRectangle;

                    // The screen point is made relative to the render area's top-left corner. For
                    // example, point (500,300) over a render area at (100,80) becomes (400,220).
                    point.X -= renderRect.X;
                    point.Y -= renderRect.Y;

                    // The scale factor is measured on the document's rectangle when the document
                    // has a native element, and on the render area otherwise.
                    var rect = NativeElement.Document.Native?.CurrentBoundingRectangle ?? renderRect;

                    var currentscale = MacDisplayScale.GetBackingScaleFactor(rect);
                    var ChromeHTMLElement = ChromeDriver.GET_elementFromPoint(point, currentscale);
                    if (ChromeHTMLElement == null)
                        return NativeElement;

                    // The hit element is given the same document as this element before it is
                    // wrapped, so the new wrapper stays tied to the page it was found in.
                    ChromeHTMLElement._document = NativeElement.domElement as IChromeHTMLDocument;

                    IChromeHTMLElement element = ChromeHTMLElement;
                    IChromeHTMLDOMNode node = ChromeHTMLElement;

                    var wrapper = new ChromeNativeElement(element, node, NativeElement.Document);

                    if (MainHelpers.Paths.IsSelectorTest)
                    {
                        App.cLog.WriteProcessLog($"nativedocument: {NativeElement.CurrentProcessId}");
                        App.cLog.WriteProcessLog($"element: {wrapper.CurrentProcessId}");
                    }

                    return wrapper;
                }
            }
            catch
            {

            }
            finally
            {
                ClassNativeElement.FindElementFlag = previousFindElementFlag;
            }

            return null;
        }

        /// <summary>
        /// Returns the rectangle remembered by the native element, which may differ from the live
        /// BoundingRectangle. It is Empty on error or for other native types.
        /// </summary>
        internal System.Drawing.Rectangle GetLastBoundingRectangle()
        {
            try
            {
                if (NativeElement is DesktopNativeElement NativeDesktopElement)
                    return NativeDesktopElement.LastBoundingRectangle;

                if (NativeElement is ChromeNativeElement NativeChromeElement)
                    return NativeChromeElement.LastBoundingRectangle;

            }
            catch
            {

            }

            return System.Drawing.Rectangle.Empty;
        }

        public void Click(ClickOffsetEnum clickOffset = ClickOffsetEnum.Center)
        {
            var mousePoint = this.GetClickablePoint(clickOffset);
            App.helpers.SimulateClick(mousePoint);
        }

        /// <summary>
        /// Errors are swallowed, so a failed change leaves the old rectangle without saying so.
        /// </summary>
        internal void ChangeBoundingRectangle(int x, int y, int width, int height)
        {
            try
            {

                if (this.NativeElement is DesktopNativeElement NativeDesktopElement)
                    NativeDesktopElement.ChangeBoundingRectangle(x, y, width, height);


                if (this.NativeElement is ChromeNativeElement NativeChromeElement)
                    NativeChromeElement.ChangeBoundingRectangle(x, y, width, height);

            }
            catch
            {

            }
        }


        internal bool ConditionEquals(ConditionBase condition)
        {
            try
            {

                if (this.NativeElement is DesktopNativeElement NativeDesktopElement)
                    return NativeDesktopElement.ConditionEquals(condition);

                if (this.NativeElement is ChromeNativeElement NativeChromeElement)
                    return NativeChromeElement.ConditionEquals(condition);

            }
            catch
            {

            }

            return false;
        }


        /// <summary>
        /// Returns whether the message was sent to a browser node. Any failure inside the native
        /// call is not caught here and reaches the caller.
        /// </summary>
        internal bool SimulateMessages(Point clickablePoint, string action)
        {
            if (this.NativeElement is ChromeNativeElement NativeChromeElement)
            {
                NativeChromeElement.SimulateMessages(clickablePoint, action);
                return true;
            }

            return false;
        }
    }
}
