/*
 * Provides a placeholder element that satisfies IUIAutomationElement without any real UI behind
 * it. Its text members return empty strings, its numeric and handle members return zero, and its
 * searches find nothing. SetFocus does nothing. Several geometry and relation getters throw
 * NotImplementedException, so callers must not read them on this element. The file also defines
 * the element array as a List subclass that exposes a native-style Length and GetElement.
 */
using ProcessAgent.AutomationHelpers;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace ProcessAgent.Automation
{
    public class EmptyNativeElement : IUIAutomationElement
    {
        /// <summary>
        /// Parent is always null, so a parent chain that starts here has no further links.
        /// </summary>
        public IUIAutomationElement Parent { get { return null; } }
        public override string ToString()
        {
            return "EmptyNativeElement";
        }
        public int CurrentProcessId => 0;

        public int CurrentControlType => 0;

        public string CurrentLocalizedControlType => "";

        public string CurrentName => "";

        public int CurrentIndex => 0;

        public string CurrentAcceleratorKey => "";

        public string CurrentAccessKey => "";

        public int CurrentHasKeyboardFocus => 0;

        public int CurrentIsKeyboardFocusable => 0;

        public int CurrentIsEnabled => 0;

        public string CurrentAutomationId => "";

        public string CurrentClassName => "";

        public string CurrentHelpText => "";

        public int CurrentCulture => 0;

        public int CurrentIsControlElement => 0;

        public int CurrentIsContentElement => 0;

        public int CurrentIsPassword => 0;

        public uint CurrentNativeWindowHandle => 0;

        public string CurrentItemType => "";

        public int CurrentIsOffscreen => 0;

        public Automation.OrientationType CurrentOrientation => OrientationType.OrientationType_None;

        public string CurrentFrameworkId => "";

        public int CurrentIsRequiredForForm => 0;

        public string CurrentItemStatus => "";

        /// <summary>
        /// Unlike the text and numeric members, these geometry and relation getters throw when
        /// read.
        /// </summary>
        public Rectangle CurrentBoundingRectangle => throw new NotImplementedException();

        public IUIAutomationElement CurrentLabeledBy => throw new NotImplementedException();

        public string CurrentAriaRole => "";

        public string CurrentAriaProperties => "";

        public int CurrentIsDataValidForForm => throw new NotImplementedException();

        public IUIAutomationElementArray CurrentControllerFor => throw new NotImplementedException();

        public IUIAutomationElementArray CurrentDescribedBy => throw new NotImplementedException();

        public IUIAutomationElementArray CurrentFlowsTo => throw new NotImplementedException();

        public string CurrentProviderDescription => "";

        public string CurrentInternetCssSelector => "";

        /// <summary>
        /// Each call returns a new empty array.
        /// </summary>
        public IUIAutomationElementArray FindAll(TreeScope scope, ConditionBase condition)
        {
            return new IUIAutomationElementArray();
        }

        /// <summary>
        /// FindFirst returns null rather than another placeholder element.
        /// </summary>
        public IUIAutomationElement FindFirst(TreeScope scope, ConditionBase condition)
        {
            return null;
        }

        public Point GetClickablePoint()
        {
            return Point.Empty;
        }

        /// <summary>
        /// Every property id yields null, which DesktopCondition.Success formats as empty text
        /// before matching.
        /// </summary>
        public object GetCurrentPropertyValue(int propertyId)
        {
            return null;
        }

        public void SetFocus()
        {
        }
        public Point GetClickablePoint(ProcessAgent.AutomationHelpers.ClickOffsetEnum clickOffset)
        {
            return Point.Empty;
        }
    }

    /// <summary>
    /// Length mirrors Count. GetElement uses the List indexer, so an out-of-range index throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public class IUIAutomationElementArray: List<IUIAutomationElement>
    {
        public int Length { get { return this.Count; } }
        public IUIAutomationElement GetElement(int index)
        {
            return this[index];
        }
    }
}
