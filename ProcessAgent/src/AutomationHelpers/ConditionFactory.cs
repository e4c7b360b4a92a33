namespace ProcessAgent.AutomationHelpers
{
    /// <summary>
    /// Builds the property conditions that element searches match, one per selector field.
    /// </summary>
    public class ConditionFactory
    {
        public PropertyCondition ByName(string name) => new PropertyCondition(PropertyIds.NamePropertyId, name);

        public PropertyCondition ByText(string text) => new PropertyCondition(PropertyIds.TextPropertyId, text);

        public PropertyCondition ByClassName(string className) => new PropertyCondition(PropertyIds.ClassNamePropertyId, className);

        public PropertyCondition ByControlType(SherpaAXUI.AXRole controlType) => new PropertyCondition(PropertyIds.ControlTypePropertyId, (int)controlType);

        public PropertyCondition ByIndex(string index) => new PropertyCondition(PropertyIds.IndexPropertyId, index);

        public PropertyCondition ByAutomationId(string automationId) => new PropertyCondition(PropertyIds.AutomationIdPropertyId, automationId);

        public PropertyCondition ByStates(string states) => new PropertyCondition(PropertyIds.StatesPropertyId, states);

        public PropertyCondition ByHelpTextProperty(string helpText) => new PropertyCondition(PropertyIds.HelpTextPropertyId, helpText);

        public PropertyCondition ByInternetCssSelector(string css) => new PropertyCondition(PropertyIds.Internet_CssSelectorPropertyId, css);

        public PropertyCondition ByBindIndex(int index) => new PropertyCondition(PropertyIds.BindIndexPropertyId, index);
    }

    /// <summary>
    /// The property ids that elements answer in GetCurrentPropertyValue, named as the native
    /// automation layer names them; the numbers are those of PropertyIds.
    /// </summary>
    public static class NativePropertyIdentifiers
    {
        public const int BoundingRectangleProperty = PropertyIds.BoundingRectanglePropertyId;
        public const int ProcessIdProperty = PropertyIds.ProcessIdPropertyId;
        public const int ControlTypeProperty = PropertyIds.ControlTypePropertyId;
        public const int LocalizedControlTypeProperty = PropertyIds.LocalizedControlTypePropertyId;
        public const int NameProperty = PropertyIds.NamePropertyId;
        public const int AcceleratorKeyProperty = PropertyIds.AcceleratorKeyPropertyId;
        public const int AccessKeyProperty = PropertyIds.AccessKeyPropertyId;
        public const int HasKeyboardFocusProperty = PropertyIds.HasKeyboardFocusPropertyId;
        public const int IsKeyboardFocusableProperty = PropertyIds.IsKeyboardFocusablePropertyId;
        public const int IsEnabledProperty = PropertyIds.IsEnabledPropertyId;
        public const int AutomationIdProperty = PropertyIds.AutomationIdPropertyId;
        public const int ClassNameProperty = PropertyIds.ClassNamePropertyId;
        public const int HelpTextProperty = PropertyIds.HelpTextPropertyId;
        public const int CultureProperty = PropertyIds.CulturePropertyId;
        public const int NativeWindowHandleProperty = PropertyIds.NativeWindowHandlePropertyId;
        public const int ItemTypeProperty = PropertyIds.ItemTypePropertyId;
        public const int IsOffscreenProperty = PropertyIds.IsOffscreenPropertyId;
        public const int OrientationProperty = PropertyIds.OrientationPropertyId;
        public const int FrameworkIdProperty = PropertyIds.FrameworkIdPropertyId;
        public const int IsRequiredForFormProperty = PropertyIds.IsRequiredForFormPropertyId;
        public const int ItemStatusProperty = PropertyIds.ItemStatusPropertyId;
        public const int AriaRoleProperty = PropertyIds.AriaRolePropertyId;
        public const int AriaPropertiesProperty = PropertyIds.AriaPropertiesPropertyId;
        public const int ValueValueProperty = PropertyIds.ValueValuePropertyId;
    }
}
