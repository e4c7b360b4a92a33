/*
 * Serves as a synthetic desktop root above the other automation elements. Nearly every property
 * returns a constant; Name and AutomationId come from Title and Identifier. Only the children
 * vary: a factory supplied at construction builds them. Both attribute methods read the same
 * properties.
 */
using System;
using System.Collections.Generic;

namespace SherpaAXUI;

public sealed class DesktopAutomationElement : IAutomationElement
{
    private readonly Func<IReadOnlyList<IAutomationElement>> _childrenFactory;

    internal DesktopAutomationElement(Func<IReadOnlyList<IAutomationElement>> childrenFactory)
    {
        _childrenFactory = childrenFactory;
    }

    /// <summary>
    /// Hashes the '|'-joined role name, identifier and name; all three are constant, so every call
    /// gives the same handle.
    /// </summary>
    public uint NativeHandle => StableHash.Fnv1A32(string.Join('|', RoleName, AutomationId, Name));
    public int ProcessId => 0;
    public string ProcessName => string.Empty;
    public int Index => 0;
    public AXRole Role => AXRole.Desktop;
    public string RoleName => AXRole.Desktop.ToAXRoleName();
    public string Subrole => string.Empty;
    public string Title => "Desktop";
    public string Description => "Synthetic desktop root";
    public string Identifier => "Desktop";

    public string Value
    {
        get => string.Empty;
        set => SetValue(value);
    }

    /// <summary>
    /// The Value setter ends up here. Null throws, and any other value is refused with false, which
    /// the setter drops.
    /// </summary>
    public bool SetValue(string value)
    {
        ArgumentNullException.ThrowIfNull(value);
        return false;
    }

    public string States => string.Empty;
    public string Name => Title;
    public string AutomationId => Identifier;
    public AutomationRect Bounds => AutomationRect.Empty;
    public AutomationRect BoundingRectangle => Bounds;
    public IAutomationElement? Parent => null;
    /// <summary>
    /// The factory runs on every read, including Childrens and both attribute methods, so each read
    /// may yield a new list.
    /// </summary>
    public IReadOnlyList<IAutomationElement> Children => _childrenFactory();
    public IReadOnlyList<IAutomationElement> Childrens => Children;

    public IReadOnlyDictionary<string, object?> GetAttributes()
    {
        return new Dictionary<string, object?>(StringComparer.Ordinal)
        {
            ["AXRole"] = RoleName,
            ["Name"] = Name,
            ["AutomationId"] = AutomationId,
            ["NativeHandle"] = NativeHandle,
            ["Index"] = Index,
            ["States"] = States,
            ["AXChildren"] = Children,
        };
    }

    public object? GetAttribute(string attributeName)
    {
        // Names must match exactly, and unknown names give an empty string, not null.
        return attributeName switch
        {
            "AXRole" => RoleName,
            "Name" => Name,
            "AutomationId" => AutomationId,
            "NativeHandle" => NativeHandle,
            "Index" => Index,
            "States" => States,
            "AXChildren" => Children,
            _ => string.Empty,
        };
    }
}
