namespace SherpaAXUI;

/// <summary>
/// One element of the accessibility tree: an application's UI element or the desktop root.
/// </summary>
public interface IAutomationElement
{
    uint NativeHandle { get; }
    int ProcessId { get; }
    string ProcessName { get; }
    int Index { get; }
    AXRole Role { get; }
    string RoleName { get; }
    string Subrole { get; }
    string Title { get; }
    string Description { get; }
    string Identifier { get; }
    string Value { get; set; }
    bool SetValue(string value);
    string States { get; }
    string Name { get; }
    string AutomationId { get; }
    AutomationRect Bounds { get; }
    AutomationRect BoundingRectangle { get; }
    IAutomationElement? Parent { get; }
    IReadOnlyList<IAutomationElement> Children { get; }
    IReadOnlyList<IAutomationElement> Childrens { get; }
    IReadOnlyDictionary<string, object?> GetAttributes();
    object? GetAttribute(string attributeName);
}

/// <summary>An element backed by a native accessibility handle, compared by that handle.</summary>
public interface INativeAutomationElement
{
    nint NativeElementHandle { get; }
}
