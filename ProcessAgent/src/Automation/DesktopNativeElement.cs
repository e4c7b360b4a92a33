/*
 * Wraps a SherpaAXUI accessibility element behind the IUIAutomationElement interface so desktop
 * elements can be searched, read and driven like other native elements. Property getters read the
 * wrapped element or return fixed defaults, and GetCurrentPropertyValue maps property ids onto
 * them for condition matching. FindAll and FindFirst parse a ConditionBase into a DesktopCondition
 * and walk child elements recursively. FindFirst shares static counters on ClassNativeElement
 * across its recursive calls. Sibling, child and parent navigation goes through RawViewWalker, and
 * each step returns a fresh wrapper.
 */
using ProcessAgent;
using ProcessAgent.AutomationHelpers;
using SherpaAXUI;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;

namespace ProcessAgent.Automation
{
    public class DesktopNativeElement : IUIAutomationElement
    {
        /// <summary>
        /// The wrapped element that every non-constant property reads. The constructor taking an
        /// IUIAutomationElement leaves it null unless its argument is a DesktopNativeElement.
        /// </summary>
        public SherpaAXUI.IAutomationElement Element;

        /// <summary>
        /// Builds a new wrapper on every read, so two reads never return the same instance.
        /// </summary>
        public IUIAutomationElement Parent
        {
            get
            {
                return GetParent();
            }
        }

        public DesktopNativeElement(SherpaAXUI.IAutomationElement element)
        {
            Element = element;
            Create();
        }

        public DesktopNativeElement(IUIAutomationElement element)
        {
            if (element is DesktopNativeElement desktopelement)
            {
                Element = desktopelement.Element;
                Create();
            }
        }

        public DesktopNativeElement(DesktopNativeElement element)
        {
            Element = element.Element;
            Create();
        }

        private void Create()
        {
        }

        /// <summary>
        /// A missing parent and a failing accessibility call both give null, so callers cannot tell
        /// the root from an error.
        /// </summary>
        public DesktopNativeElement GetParent()
        {
            try
            {
                SherpaAXUI.IAutomationElement parentElement = Element.Parent;
                if (parentElement == null)
                {
                    return null;
                }
                return new DesktopNativeElement(parentElement);
            }
            catch
            {
                return null;
            }
        }

        public int CurrentProcessId
        {
            get
            {
                return Element.ProcessId;
            }
        }

        /// <summary>
        /// Casts the Role enum to int, so control-type conditions compare against the numeric role
        /// value.
        /// </summary>
        public int CurrentControlType
        {
            get
            {
                return (int)Element.Role;
            }
        }


        public string CurrentLocalizedControlType
        {
            get
            {
                return Element.Role.ToString();
            }
        }

        public string CurrentName
        {
            get
            {
                return Element.Name;
            }
        }

        public string CurrentText
        {
            get
            {
                return GetText();
            }
        }

        public string CurrentStates
        {
            get
            {
                return GetStates();
            }
        }

        public string CurrentValue
        {
            get
            {
                return GetCurrentValue();
            }
        }

        /// <summary>
        /// This and several later properties return fixed values (null, 0, 1 or ""), so conditions
        /// and snapshots on them always see those constants.
        /// </summary>
        public string CurrentAcceleratorKey
        {
            get
            {
                return null;
            }
        }

        public string CurrentAccessKey
        {
            get
            {
                return null;
            }
        }

        public int CurrentHasKeyboardFocus
        {
            get
            {
                return 0;
            }
        }

        public int CurrentIsKeyboardFocusable
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Always 1, so GetCurrentPropertyValue reports IsEnabled as true and GetSnapshot records
        /// "1".
        /// </summary>
        public int CurrentIsEnabled
        {
            get
            {
                return 1;
            }
        }

        public string CurrentAutomationId
        {
            get
            {
                return Element.AutomationId;
            }
        }

        public string CurrentClassName
        {
            get
            {
                return "";
            }
        }

        public string CurrentHelpText
        {
            get
            {
                return "";
            }
        }

        public int CurrentCulture
        {
            get
            {
                return 0;
            }
        }

        public uint CurrentNativeWindowHandle
        {
            get
            {
                return Element.NativeHandle;
            }
        }

        public string CurrentItemType
        {
            get
            {
                return "";
            }
        }

        public int CurrentIsOffscreen
        {
            get
            {
                return 0;
            }
        }

        public OrientationType CurrentOrientation
        {
            get
            {
                return OrientationType.OrientationType_None;
            }
        }

        public string CurrentFrameworkId
        {
            get
            {
                return "";
            }
        }

        public int CurrentIsRequiredForForm
        {
            get
            {
                return 0;
            }
        }

        public string CurrentItemStatus
        {
            get
            {
                return "";
            }
        }

        /// <summary>
        /// An override set by ChangeBoundingRectangle wins whenever it is non-empty; e.g. after
        /// ChangeBoundingRectangle(10, 20, 100, 50) this returns that rectangle instead of the live
        /// bounds.
        /// </summary>
        public Rectangle CurrentBoundingRectangle
        {
            get
            {
                if (!NewBoundingRectangle.IsEmpty)
                {
                    return NewBoundingRectangle;
                }
                return Element.BoundingRectangle.ToRectangle();
            }
        }

        public string CurrentAriaRole
        {
            get
            {
                return "";
            }
        }

        public string CurrentAriaProperties
        {
            get
            {
                return "";
            }
        }

        /// <summary>
        /// Also returned by GetCurrentPropertyValue for id 50002, the same key that
        /// DesktopCondition.Index and ChromeCondition.Index read.
        /// </summary>
        public int CurrentIndex
        {
            get
            {
                return Element.Index;
            }
        }

        #region Methods

        /// <summary>
        /// Any exception from parsing or searching produces an empty array instead of propagating
        /// to the caller.
        /// </summary>
        public IUIAutomationElementArray FindAll(TreeScope scope, ConditionBase condition)
        {
            try
            {
                DesktopCondition nativecondition = DesktopCondition.Parse(condition);
                return FindAll(scope, nativecondition, 0);
            }
            catch
            {
            }
            return new IUIAutomationElementArray();
        }

        /// <summary>
        /// Takes children from Element.Children. Each child is tested and added before its own
        /// subtree, so results come in pre-order. For Descendants, recursion stops once entry
        /// reaches 4: calls at entries 0 to 4 examine children one to five levels below the start.
        /// Any other scope examines direct children only.
        /// </summary>
        private IUIAutomationElementArray FindAll(TreeScope scope, DesktopCondition desktopcondition, int entry)
        {
            IUIAutomationElementArray elements = new IUIAutomationElementArray();
            var childelements = Element.Children;
            if (childelements == null || childelements.Count == 0)
            {
                return elements;
            }
            if (MainHelpers.Paths.IsSelectorTest)
            {
                App.cLog.WriteProcessLog($"FindFirst listitems: {childelements.Count}");
            }
            // Each child has its own try, so a failing child drops only itself and its subtree
            // while its siblings are still searched.
            for (int i = 0; i < childelements.Count; i++)
            {
                try
                {
                    DesktopNativeElement cElement = new DesktopNativeElement(childelements[i]);
                    if (desktopcondition.Success(cElement))
                    {
                        elements.Add(cElement);
                    }
                    if (scope == TreeScope.Descendants && entry < 4)
                    {
                        elements.AddRange(cElement.FindAll(scope, desktopcondition, entry + 1));
                    }
                }
                catch
                {
                }
            }
            return elements;
        }

        /// <summary>
        /// Returns null both when nothing matches and when parsing or searching throws.
        /// </summary>
        public IUIAutomationElement FindFirst(TreeScope scope, ConditionBase condition)
        {
            try
            {
                DesktopCondition nativecondition = DesktopCondition.Parse(condition);
                return FindFirst(scope, nativecondition, 0);
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Counts siblings in the raw view from the first child; e.g. index 2 takes the first child
        /// and steps twice to reach the third. A negative index, running past the last sibling, or
        /// an error gives null.
        /// </summary>
        private DesktopNativeElement FindChildAt(int index)
        {
            if (index < 0)
            {
                return null;
            }
            try
            {
                SherpaAXUI.IAutomationElement firstChild = SherpaAXUI.RawViewWalker.GetFirstChildElement(Element);
                if (firstChild == null)
                {
                    return null;
                }
                while (index > 0)
                {
                    firstChild = SherpaAXUI.RawViewWalker.GetNextSiblingElement(firstChild);
                    if (firstChild == null)
                    {
                        return null;
                    }
                    index--;
                }
                return new DesktopNativeElement(firstChild);
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Checks an explicit index first, then tests all direct children, and only then descends
        /// into each child in order. A shallow match is therefore preferred over a deeper one that
        /// comes earlier in document order.
        /// </summary>
        private IUIAutomationElement FindFirst(TreeScope scope, DesktopCondition desktopcondition, int entry)
        {
            // Fast path: takes the child at that position and returns it only if it also satisfies
            // the whole condition. Otherwise the child-by-child scan still runs.
            if (desktopcondition.IsIndex)
            {
                int index = desktopcondition.Index;
                DesktopNativeElement cnative = FindChildAt(index);
                if (cnative != null && desktopcondition.Success(cnative))
                {
                    return cnative;
                }
            }
            // Children come from this element's own public FindAll with a TrueCondition, so this
            // list goes through DesktopCondition too.
            IUIAutomationElementArray elements = ElementFindAll(this, TreeScope.Children, new TrueCondition());
            if (elements == null || elements.Length == 0)
            {
                return null;
            }
            if (MainHelpers.Paths.IsSelectorTest)
            {
                App.cLog.WriteProcessLog($"FindFirst listitems: {elements.Length}");
            }
            // Index matching moves into the static ModeFindGlobalIndex counter and is removed from
            // the shared condition object, so recursive calls do not repeat it. With index 3,
            // successive matches lower the counter to 2, 1, then 0, and the third match anywhere
            // in the search is returned. With index 0 the counter stays 0 and the first match is
            // returned.
            if (ClassNativeElement.UiPathMode && desktopcondition.IsIndex)
            {
                ClassNativeElement.ModeFindGlobalIndex = desktopcondition.Index;
                desktopcondition.RemoveIndex();
            }
            int startindex = 0;
            // The bind index skips children up to and including that position at this level, for
            // both direct testing and descending; e.g. BindIndex 2 starts at the fourth child. It
            // is removed from the shared condition before any recursive call runs.
            if (desktopcondition.IsBindIndex)
            {
                startindex = desktopcondition.BindIndex + 1;
                desktopcondition.RemoveBindIndex();
            }
            for (int i = startindex; i < elements.Length; i++)
            {
                try
                {
                    DesktopNativeElement cElement = new DesktopNativeElement(elements.GetElement(i));
                    if (desktopcondition.Success(cElement))
                    {
                        // The counter is static, so matches found in deeper recursive calls and in
                        // earlier sibling subtrees all count toward the same global index.
                        if (ClassNativeElement.ModeFindGlobalIndex > 0)
                        {
                            ClassNativeElement.ModeFindGlobalIndex--;
                            if (ClassNativeElement.ModeFindGlobalIndex == 0)
                            {
                                return cElement;
                            }
                        }
                        else
                        {
                            return cElement;
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            if (scope == TreeScope.Descendants)
            {
                // Recursion depth is bounded by the static
                // ClassNativeElement.CountEntryDescendant, compared against the entry level passed
                // down.
                if (entry < ClassNativeElement.CountEntryDescendant)
                {
                    for (int i = startindex; i < elements.Length; i++)
                    {
                        try
                        {
                            DesktopNativeElement cElement = new DesktopNativeElement(elements.GetElement(i));
                            IUIAutomationElement cFirst = cElement.FindFirst(scope, desktopcondition, entry + 1);
                            if (cFirst != null)
                            {
                                return cFirst;
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Both helpers call the given element's interface FindAll, so a DesktopNativeElement
        /// argument goes through the public, exception-swallowing FindAll path.
        /// </summary>
        private IUIAutomationElementArray ElementFindAll(IUIAutomationElement element)
        {
            return element.FindAll(TreeScope.Children, new TrueCondition());
        }

        private IUIAutomationElementArray ElementFindAll(IUIAutomationElement element, TreeScope treeScope_Children, ConditionBase iUIAutomationCondition)
        {
            return element.FindAll(treeScope_Children, iUIAutomationCondition);
        }
        /// <summary>
        /// Gives the centre of the bounds, moved a quarter of the width left or right; e.g. X=100,
        /// Y=50, W=80, H=40 gives (140, 70), Left gives (120, 70), Right gives (160, 70). Empty
        /// bounds give (0, 0), and any other offset value returns the centre. Integer division
        /// rounds odd sizes down.
        /// </summary>
        public Point GetClickablePoint(ClickOffsetEnum clickOffset = ClickOffsetEnum.Center)
        {
            Point point;
            if (CurrentBoundingRectangle.IsEmpty)
            {
                return new Point(0, 0);
            }
            point = new Point(CurrentBoundingRectangle.X + CurrentBoundingRectangle.Width / 2, CurrentBoundingRectangle.Y + CurrentBoundingRectangle.Height / 2);
            if (clickOffset == ClickOffsetEnum.Center)
            {
                return point;
            }
            if (clickOffset == ClickOffsetEnum.Left)
            {
                point.X -= CurrentBoundingRectangle.Width / 4;
            }
            if (clickOffset == ClickOffsetEnum.Right)
            {
                point.X += CurrentBoundingRectangle.Width / 4;
            }
            return point;
        }

        /// <summary>
        /// Integer flag properties become bools by comparing with 1, so the constant 0 flags read
        /// as false. Ids 50018 and 50019 both return the name. Any id not listed throws.
        /// </summary>
        public object GetCurrentPropertyValue(int propertyId)
        {
            switch (propertyId)
            {
                case NativePropertyIdentifiers.ProcessIdProperty:
                    return CurrentProcessId;
                case NativePropertyIdentifiers.ControlTypeProperty:
                    return CurrentControlType;
                case NativePropertyIdentifiers.LocalizedControlTypeProperty:
                    return CurrentLocalizedControlType;
                case NativePropertyIdentifiers.NameProperty:
                    return CurrentName;
                case NativePropertyIdentifiers.AcceleratorKeyProperty:
                    return CurrentAcceleratorKey;
                case NativePropertyIdentifiers.AccessKeyProperty:
                    return CurrentAccessKey;
                case NativePropertyIdentifiers.HasKeyboardFocusProperty:
                    return CurrentHasKeyboardFocus == 1;
                case NativePropertyIdentifiers.IsKeyboardFocusableProperty:
                    return CurrentIsKeyboardFocusable == 1;
                case NativePropertyIdentifiers.IsEnabledProperty:
                    return CurrentIsEnabled == 1;
                case NativePropertyIdentifiers.AutomationIdProperty:
                    return CurrentAutomationId;
                case NativePropertyIdentifiers.ClassNameProperty:
                    return CurrentClassName;
                case NativePropertyIdentifiers.HelpTextProperty:
                    return CurrentHelpText;
                case NativePropertyIdentifiers.CultureProperty:
                    return CurrentCulture;
                case NativePropertyIdentifiers.NativeWindowHandleProperty:
                    return CurrentNativeWindowHandle;
                case NativePropertyIdentifiers.ItemTypeProperty:
                    return CurrentItemType;
                case NativePropertyIdentifiers.IsOffscreenProperty:
                    return CurrentIsOffscreen == 1;
                case NativePropertyIdentifiers.OrientationProperty:
                    return CurrentOrientation;
                case NativePropertyIdentifiers.FrameworkIdProperty:
                    return CurrentFrameworkId;
                case NativePropertyIdentifiers.IsRequiredForFormProperty:
                    return CurrentIsRequiredForForm == 1;
                case NativePropertyIdentifiers.ItemStatusProperty:
                    return CurrentItemStatus;
                case NativePropertyIdentifiers.BoundingRectangleProperty:
                    return CurrentBoundingRectangle;
                case NativePropertyIdentifiers.AriaRoleProperty:
                    return CurrentAriaRole;
                case NativePropertyIdentifiers.AriaPropertiesProperty:
                    return CurrentAriaProperties;
                case NativePropertyIdentifiers.ValueValueProperty:
                    return CurrentValue;
                case 50002:
                    return CurrentIndex;
                case 50018:
                    return CurrentName;
                case 50019:
                    return CurrentName;
                default:
                    throw new Exception("Not supported");
            }
        }

        /// <summary>
        /// Focus errors are swallowed, so the caller gets no sign of failure.
        /// </summary>
        public void SetFocus()
        {
            try
            {
                App.cWork.MacAutomation.FocusWindow(Element, FocusWindowMethod.Combined);
            }
            catch
            {
            }
        }
        private string GetText()
        {
            return GetCurrentValue();
        }

        /// <summary>
        /// Starts from the name, so an unrecognised type returns the name. The type is lower-cased
        /// first, so "Text" and "text" are treated alike, and both "text" and "value" read
        /// Element.Value. A null type throws at ToLower; the catch logs the message and the name is
        /// returned.
        /// </summary>
        internal string GetText(string type)
        {
            string text = CurrentName;
            try
            {
                type = type.ToLower();
                if (type == "text")
                {
                    text = Element.Value;
                }
                else if (type == "value")
                {
                    text = Element.Value;
                }
                else if (type == "name")
                {
                    text = CurrentName;
                }
                else if (type == "helptext")
                {
                    text = CurrentHelpText;
                }
                else if (type == "id")
                {
                    text = text = CurrentAutomationId;
                }
                else if (type == "index")
                {
                    text = CurrentIndex.ToString();
                }
                else if (type == "states")
                {
                    text = GetStates();
                }
                else if (type == "childrenname")
                {
                    text = GetChildrenText(Element, "name");
                }
                else if (type == "childrentext")
                {
                    text = GetChildrenText(Element, "text");
                }

                if (MainHelpers.Paths.IsLorrotixTest)
                {
                    App.cLog.WriteProcessLog($"GetText: {{{type}}} => {{{text}}}");
                }
                return text;
            }
            catch (Exception ex)
            {
                App.cLog.WriteProcessLog($"{ex.Message}");
            }
            return text;
        }

        /// <summary>
        /// Walks the raw-view children of this element and adds one line per child with that
        /// child's text for the given type. Returns null when there is no first child. An error
        /// partway returns the lines collected so far.
        /// </summary>
        private string GetChildrenText(SherpaAXUI.IAutomationElement basicElement, string type)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            try
            {
                SherpaAXUI.IAutomationElement child = SherpaAXUI.RawViewWalker.GetFirstChildElement(Element);
                if (child == null)
                {
                    return null;
                }
                sb.AppendLine(GetText(child, type));
                while (true)
                {
                    child = SherpaAXUI.RawViewWalker.GetNextSiblingElement(child);
                    if (child == null)
                    {
                        break;
                    }
                    sb.AppendLine(GetText(child, type));
                }
            }
            catch
            {
            }
            return sb.ToString();
        }

        /// <summary>
        /// Wraps the raw child so the type-based GetText logic applies to it unchanged.
        /// </summary>
        private string GetText(SherpaAXUI.IAutomationElement child, string type)
        {
            DesktopNativeElement cNative = new DesktopNativeElement(child);
            return cNative.GetText(type);
        }

        /// <summary>
        /// With useclick, a simulated click at the centre of the bounds comes before the value is
        /// written. Failures in either step are swallowed.
        /// </summary>
        internal void SetText(string text, string type, bool useclick)
        {
            try
            {
                if (useclick)
                {
                    Point clickablePoint = GetClickablePoint();
                    BaseUIBlock cElement_convert = new BaseUIBlock();
                    cElement_convert.Action = "Click";
                    App.helpers.SimulateClick(clickablePoint, cElement_convert);
                }
                Element.Value=text;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads Value, and reads it a second time when the first read is null or empty. Any
        /// exception gives an empty string, so CurrentValue and CurrentText never throw.
        /// </summary>
        private string GetCurrentValue()
        {
            try
            {
                string result = Element.Value;
                if (string.IsNullOrEmpty(result))
                {
                    result = Element.Value;
                }
                return result;
            }
            catch
            {
                return "";
            }
        }

        private string GetStates()
        {
            try
            {
                return Element.States;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Commands are matched exactly and case-sensitively: "return" goes to the parent, "enter"
        /// to the first child, "back" to the previous sibling and "forward" to the next sibling.
        /// Anything else, a missing target or an error gives null. Each result is a new wrapper
        /// around the found element.
        /// </summary>
        internal IUIAutomationElement MoveCursor(string command)
        {
            try
            {
                if (command == "return")
                {
                    DesktopNativeElement cNative = GetParent();
                    if (cNative == null)
                    {
                        return null;
                    }
                    return new DesktopNativeElement(cNative.Element);
                }
                if (command == "enter")
                {
                    DesktopNativeElement cNative = FindChildAt(0);
                    if (cNative == null)
                    {
                        return null;
                    }
                    return new DesktopNativeElement(cNative.Element);
                }
                if (command == "back")
                {
                    DesktopNativeElement cNative = PreviousSibling;
                    if (cNative == null)
                    {
                        return null;
                    }
                    return new DesktopNativeElement(cNative.Element);
                }
                if (command == "forward")
                {
                    DesktopNativeElement cNative = NextSibling;
                    if (cNative == null)
                    {
                        return null;
                    }
                    return new DesktopNativeElement(cNative.Element);
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        #endregion

        #region NextSibling 

        public DesktopNativeElement NextSibling
        {
            get
            {
                return GetNextSibling();
            }
        }

        /// <summary>
        /// Uses the raw view walker, so it sees the same sibling order as FindChildAt and
        /// GetChildrenText.
        /// </summary>
        private DesktopNativeElement GetNextSibling()
        {
            try
            {
                SherpaAXUI.IAutomationElement nextElement = SherpaAXUI.RawViewWalker.GetNextSiblingElement(Element);
                if (nextElement == null)
                {
                    return null;
                }
                return new DesktopNativeElement(nextElement);
            }
            catch
            {
                return null;
            }
        }

        #endregion

        #region PreviousSibling

        public DesktopNativeElement PreviousSibling
        {
            get
            {
                return GetPreviousSibling();
            }
        }

        private DesktopNativeElement GetPreviousSibling()
        {
            try
            {
                SherpaAXUI.IAutomationElement preiousElement = SherpaAXUI.RawViewWalker.GetPreviousSiblingElement(Element);
                if (preiousElement == null)
                {
                    return null;
                }
                return new DesktopNativeElement(preiousElement);
            }
            catch
            {
                return null;
            }
        }

        #endregion

        internal void ExpandCollapse(string action)
        {
        }
        /// <summary>
        /// Each property sits in its own try, so a failing getter only drops its key. String values
        /// are added only when non-empty. Numeric values pass through interpolation and are never
        /// empty, so they appear unless their getter throws. The outer catch returns null instead
        /// of a partial dictionary.
        /// </summary>
        internal Dictionary<string, string> GetSnapshot()
        {
            try
            {
                Dictionary<string, string> obj = new Dictionary<string, string>();
                try
                {
                    string str = CurrentAcceleratorKey ?? "";

                    if (str.Length > 0)
                        (obj).Add("AcceleratorKey", str);
                }
                catch { }
                try
                {
                    string str = CurrentAccessKey ?? "";

                    if (str.Length > 0)
                        (obj).Add("AccessKey", str);
                }
                catch { }
                try
                {
                    string str = CurrentAriaProperties ?? "";

                    if (str.Length > 0)
                        (obj).Add("AriaProperties", str);
                }
                catch { }
                try
                {
                    string str = CurrentAriaRole ?? "";

                    if (str.Length > 0)
                        (obj).Add("AriaRole", str);
                }
                catch { }
                try
                {
                    string str = CurrentAutomationId ?? "";

                    if (str.Length > 0)
                        (obj).Add("Id", str);
                }
                catch { }
                try
                {
                    // Stored as "X;Y;Width;Height"; e.g. bounds at (10, 20) sized 100 by 50 give
                    // "10;20;100;50".
                    string str = ToString(CurrentBoundingRectangle) ?? "";

                    if (str.Length > 0)
                        (obj).Add("BoundingRectangle", str);
                }
                catch { }
                try
                {
                    string str = CurrentClassName ?? "";

                    if (str.Length > 0)
                        (obj).Add("ClassName", str);
                }
                catch { }
                try
                {
                    // Both the ControlType and LocalizedControlType keys come from the role name,
                    // so they always hold the same text.
                    string str = CurrentLocalizedControlType ?? "";

                    if (str.Length > 0)
                        (obj).Add("ControlType", str);
                }
                catch { }
                try
                {
                    string str = CurrentFrameworkId ?? "";

                    if (str.Length > 0)
                        (obj).Add("FrameworkId", str);
                }
                catch { }
                try
                {
                    string str = $"{CurrentHasKeyboardFocus}";

                    if (str.Length > 0)
                        (obj).Add("HasKeyboardFocus", str);
                }
                catch { }
                try
                {
                    string str = CurrentHelpText ?? "";

                    if (str.Length > 0)
                        (obj).Add("HelpText", str);
                }
                catch { }
                try
                {
                    string str = $"{CurrentIndex}";

                    if (str.Length > 0)
                        (obj).Add("Index", str);
                }
                catch { }
                try
                {
                    // GetStates already maps errors to an empty string, so this key is left out
                    // when the states cannot be read.
                    string str = GetStates();

                    if (str.Length > 0)
                        (obj).Add("States", str);
                }
                catch { }
                try
                {
                    string str = $"{CurrentIsEnabled}";

                    if (str.Length > 0)
                        (obj).Add("IsEnabled", str);
                }
                catch { }
                try
                {
                    string str = $"{CurrentIsKeyboardFocusable}";

                    if (str.Length > 0)
                        (obj).Add("IsKeyboardFocusable", str);
                }
                catch { }
                try
                {
                    string str = $"{CurrentIsOffscreen}";

                    if (str.Length > 0)
                        (obj).Add("IsOffscreen", str);
                }
                catch { }
                try
                {
                    string str = $"{CurrentIsRequiredForForm}";

                    if (str.Length > 0)
                        (obj).Add("IsRequiredForForm", str);
                }
                catch { }
                try
                {
                    string str = CurrentItemStatus ?? "";

                    if (str.Length > 0)
                        (obj).Add("ItemStatus", str);
                }
                catch { }
                try
                {
                    string str = CurrentItemType ?? "";

                    if (str.Length > 0)
                        (obj).Add("ItemType", str);
                }
                catch { }
                try
                {
                    string str = CurrentLocalizedControlType ?? "";

                    if (str.Length > 0)
                        (obj).Add("LocalizedControlType", str);
                }
                catch { }
                try
                {
                    string str = CurrentName ?? "";

                    if (str.Length > 0)
                        (obj).Add("Name", str);
                }
                catch { }
                try
                {
                    string str = CurrentText ?? "";

                    if (str.Length > 0)
                        (obj).Add("Text", str);
                }
                catch { }
                try
                {
                    string str = $"{CurrentNativeWindowHandle}";

                    if (str.Length > 0)
                        (obj).Add("NativeWindowHandle", str);
                }
                catch { }
                try
                {
                    string str = $"{CurrentOrientation}";

                    if (str.Length > 0)
                        (obj).Add("Orientation", str);
                }
                catch { }
                try
                {
                    string str = $"{CurrentProcessId}";

                    if (str.Length > 0)
                        (obj).Add("ProcessId", str);
                }
                catch { }
                return obj;
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Semicolon-separated, no spaces, with the same field order as the Rectangle constructor.
        /// </summary>
        string ToString(Rectangle rect)
        {
            return $"{rect.X};{rect.Y};{rect.Width};{rect.Height}";
        }

        internal bool ChildContains(DesktopNativeElement childelement, int indexDescendant)
        {
            return ChildContainsRaw(this, childelement, indexDescendant);
        }

        /// <summary>
        /// Looks only at depth indexDescendant below main: 0 checks direct children, 1 checks
        /// grandchildren only, and so on. A nonzero result from UIAutomationBase.CompareElements
        /// counts as a match. Errors give false.
        /// </summary>
        internal bool ChildContainsRaw(IUIAutomationElement main, IUIAutomationElement child, int indexDescendant)
        {
            try
            {
                IUIAutomationElementArray elements = ElementFindAll(main);
                if (elements == null || elements.Length == 0)
                {
                    return false;
                }
                for (int i = 0; i < elements.Length; i++)
                {
                    IUIAutomationElement cElement = elements.GetElement(i);
                    if (indexDescendant > 0)
                    {
                        if (ChildContainsRaw(cElement, child, indexDescendant - 1))
                        {
                            return true;
                        }
                        continue;
                    }
                    if (UIAutomationBase.CompareElements(cElement, child) != 0)
                    {
                        return true;
                    }
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        internal int ChildContains(ConditionBase nativecondition, int indexDescendant)
        {
            return ChildContainsRaw(this, nativecondition, indexDescendant);
        }

        /// <summary>
        /// Counts matching elements at exactly depth indexDescendant below main. When descending,
        /// it returns the first nonzero count from a subtree instead of a total; e.g. with
        /// indexDescendant 1, if the first child has two matching children, the result is 2 and
        /// later children are never visited. The condition is parsed once at the top level and
        /// again in each recursive call.
        /// </summary>
        internal int ChildContainsRaw(IUIAutomationElement main, ConditionBase nativecondition, int indexDescendant)
        {
            try
            {
                DesktopCondition cNative = DesktopCondition.Parse(nativecondition);
                IUIAutomationElementArray elements = ElementFindAll(main);
                if (elements == null || elements.Length == 0)
                {
                    return 0;
                }
                int count = 0;
                for (int i = 0; i < elements.Length; i++)
                {
                    IUIAutomationElement cElement = elements.GetElement(i);
                    if (indexDescendant > 0)
                    {
                        int founded = ChildContainsRaw(cElement, nativecondition, indexDescendant - 1);
                        if (founded > 0)
                        {
                            return founded;
                        }
                        continue;
                    }
                    DesktopNativeElement cWindow = new DesktopNativeElement(elements.GetElement(i));
                    if (cNative.Success(cWindow))
                    {
                        count++;
                    }
                }
                return count;
            }
            catch
            {
                return 0;
            }
        }

        #region ChangeBounds

        /// <summary>
        /// Override for CurrentBoundingRectangle; Rectangle.Empty means the live bounds of the
        /// wrapped element are used.
        /// </summary>
        public Rectangle NewBoundingRectangle = Rectangle.Empty;
        /// <summary>
        /// Holds the bounds in effect just before the latest ChangeBoundingRectangle call.
        /// </summary>
        public Rectangle LastBoundingRectangle { get; set; } = Rectangle.Empty;

        /// <summary>
        /// Last is captured before New is set, so it records the previous override or, on the first
        /// call, the live bounds.
        /// </summary>
        internal void ChangeBoundingRectangle(int x, int y, int width, int height)
        {
            LastBoundingRectangle = CurrentBoundingRectangle;
            NewBoundingRectangle = new Rectangle(x, y, width, height);
        }
        #endregion

        #region CSS

        public string CurrentInternetCssSelector { get; set; } = "";

        #endregion

        /// <summary>
        /// Parse errors propagate here, unlike in FindAll and FindFirst, which catch them.
        /// </summary>
        internal bool ConditionEquals(ConditionBase condition)
        {
            DesktopCondition cNative = DesktopCondition.Parse(condition);
            return cNative.Success(this);
        }
    }
}
