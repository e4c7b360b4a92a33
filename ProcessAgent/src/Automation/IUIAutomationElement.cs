using System.Drawing;
using ProcessAgent.AutomationHelpers;

namespace ProcessAgent.Automation
{
    /// <summary>
    /// One element the agent acts on, whatever backs it: a desktop accessibility element
    /// (DesktopNativeElement), a browser DOM element (ChromeNativeElement) or nothing
    /// (EmptyNativeElement). Property values follow the UI Automation model, with ints for flags.
    /// </summary>
    public interface IUIAutomationElement
    {
        IUIAutomationElement Parent { get; }
        int CurrentProcessId { get; }
        int CurrentControlType { get; }
        string CurrentLocalizedControlType { get; }
        string CurrentName { get; }
        int CurrentIndex { get; }
        string CurrentAcceleratorKey { get; }
        string CurrentAccessKey { get; }
        int CurrentHasKeyboardFocus { get; }
        int CurrentIsKeyboardFocusable { get; }
        int CurrentIsEnabled { get; }
        string CurrentAutomationId { get; }
        string CurrentClassName { get; }
        string CurrentHelpText { get; }
        int CurrentCulture { get; }
        uint CurrentNativeWindowHandle { get; }
        string CurrentItemType { get; }
        int CurrentIsOffscreen { get; }
        OrientationType CurrentOrientation { get; }
        string CurrentFrameworkId { get; }
        int CurrentIsRequiredForForm { get; }
        string CurrentItemStatus { get; }
        Rectangle CurrentBoundingRectangle { get; }
        string CurrentAriaRole { get; }
        string CurrentAriaProperties { get; }
        string CurrentInternetCssSelector { get; }
        IUIAutomationElementArray FindAll(TreeScope scope, ConditionBase condition);
        IUIAutomationElement FindFirst(TreeScope scope, ConditionBase condition);
        Point GetClickablePoint(ClickOffsetEnum clickOffset);
        object GetCurrentPropertyValue(int propertyId);
        void SetFocus();
    }
}
