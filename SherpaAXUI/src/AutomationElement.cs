/*
 * Wraps one macOS accessibility element handle and exposes its attributes as managed properties,
 * reading them live on every access with no caching. Most properties go through GetAttribute. It
 * answers the computed Index, NativeHandle and States names itself and otherwise asks
 * GetNativeAttribute to copy the AX attribute and convert it with CoreFoundationConverter. Index,
 * States and NativeHandle are each built from several further attribute reads, so one read of them
 * costs many native calls. NativeHandle is a hash of descriptive properties rather than the
 * pointer, and IsSameElement relies on it for elements that expose no native pointer.
 */
using SherpaAXUI.Native;
using System.Globalization;

namespace SherpaAXUI;

public sealed class AutomationElement : IAutomationElement, INativeAutomationElement
{
    /// <summary>
    /// Keys under which GetAttribute and GetAttributes return the computed Index and States values
    /// instead of native attributes.
    /// </summary>
    public const string IndexAttribute = "Index";
    public const string StatesAttribute = "States";

    private readonly NativeObject _nativeObject;

    internal AutomationElement(nint handle, bool ownsHandle)
    {
        _nativeObject = new NativeObject(handle, ownsHandle);
    }

    /// <summary>
    /// A 32-bit hash of the element's descriptive properties, not the pointer; it changes whenever
    /// the role, name, value or bounds change.
    /// </summary>
    public uint NativeHandle => BuildStableNativeHandle();

    public nint NativeElementHandle => _nativeObject.Handle;

    public int ProcessId
    {
        get
        {
            // A failed lookup reports 0, which ProcessName treats as no process.
            var error = MacAccessibilityNative.AXUIElementGetPid(NativeElementHandle, out var pid);
            return error == AXError.Success ? pid : 0;
        }
    }

    public string ProcessName
    {
        get
        {
            var processId = ProcessId;
            if (processId <= 0)
            {
                return string.Empty;
            }

            // The lookup throws if no process has that id; any failure yields an empty name.
            try
            {
                using var process = System.Diagnostics.Process.GetProcessById(processId);
                return process.ProcessName;
            }
            catch
            {
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// Position among the parent's children, found by a linear scan with IsSameElement. 0 is
    /// returned both for the first child and when there is no parent or no match.
    /// </summary>
    public int Index
    {
        get
        {
            var parent = Parent;
            if (parent is null)
            {
                return 0;
            }

            var children = parent.Children;
            for (var i = 0; i < children.Count; i++)
            {
                if (IsSameElement(children[i]))
                {
                    return i;
                }
            }

            return 0;
        }
    }

    public AXRole Role => RoleName.ToAXRole();

    public string RoleName => GetAttributeAsString("AXRole");

    public string Subrole => GetAttributeAsString("AXSubrole");

    public string Title => GetAttributeAsString("AXTitle");

    public string Description => GetAttributeAsString("AXDescription");

    public string Identifier => GetAttributeAsString("AXIdentifier");

    public string Value
    {
        get => GetAttributeAsString("AXValue");
        // The setter discards SetValue's success flag; call SetValue directly to learn whether the
        // write was accepted.
        set => SetValue(value);
    }

    /// <summary>
    /// Writes the string as the AXValue attribute through two temporary CoreFoundation strings that
    /// are disposed after the call. Returns true only on AXError.Success, and a null value throws
    /// ArgumentNullException.
    /// </summary>
    public bool SetValue(string value)
    {
        ArgumentNullException.ThrowIfNull(value);

        using var valueAttribute = CoreFoundationConverter.CreateString("AXValue");
        using var valueObject = CoreFoundationConverter.CreateString(value);
        return MacAccessibilityNative.AXUIElementSetAttributeValue(
            NativeElementHandle,
            valueAttribute.Handle,
            valueObject.Handle) == AXError.Success;
    }

    /// <summary>
    /// Builds a semicolon-separated list in the fixed order below; attributes that are absent or
    /// not booleans add nothing. Example: an enabled, focused checkbox whose AXValue is 1.0 gives
    /// "checked;enabled;focused".
    /// </summary>
    public string States
    {
        get
        {
            var states = new List<string>();

            AddCheckedState(states);
            AddBooleanState(states, "AXEnabled", "enabled", "disabled");
            AddBooleanState(states, "AXFocused", "focused");
            AddBooleanState(states, "AXSelected", "selected");
            AddBooleanState(states, "AXExpanded", "expanded", "collapsed");
            AddBooleanState(states, "AXEdited", "edited");
            AddBooleanState(states, "AXVisited", "visited");
            AddBooleanState(states, "AXModal", "modal");
            AddBooleanState(states, "AXMain", "main");
            AddBooleanState(states, "AXMinimized", "minimized");
            AddBooleanState(states, "AXHidden", "hidden", "visible");
            AddBooleanState(states, "AXAlternateUIVisible", "alternate-ui-visible");
            AddBooleanState(states, "AXRequired", "required");
            AddBooleanState(states, "AXBusy", "busy");

            return states.Count > 0 ? string.Join(';', states) : string.Empty;
        }
    }

    /// <summary>
    /// Title wins, then Description, then Value; whitespace-only strings count as present.
    /// </summary>
    public string Name => FirstNotEmpty(Title, Description, Value);

    public string AutomationId => Identifier;

    public AutomationRect Bounds
    {
        get
        {
            // Both AXPosition and AXSize must convert to the expected structs; if either fails,
            // the result is Empty, which is all zeros.
            if (GetAttribute("AXPosition") is AutomationPoint { } position &&
                GetAttribute("AXSize") is CGSize { } size)
            {
                return new AutomationRect(position.X, position.Y, size.Width, size.Height);
            }

            return AutomationRect.Empty;
        }
    }

    public AutomationRect BoundingRectangle => Bounds;

    /// <summary>
    /// Null when the attribute is missing, the native read fails, or the converted value is not an
    /// element.
    /// </summary>
    public IAutomationElement? Parent => GetNativeAttribute("AXParent") as IAutomationElement;

    public IReadOnlyList<IAutomationElement> Children
    {
        get
        {
            // GetAttribute returns an empty string on failure, which fails the list test and
            // yields an empty array; non-element entries are dropped.
            var children = GetAttribute("AXChildren");
            return children is IReadOnlyList<object?> list
                ? list.OfType<IAutomationElement>().ToArray()
                : [];
        }
    }

    public IReadOnlyList<IAutomationElement> Childrens => Children;

    /// <summary>
    /// Starts with the three computed entries, then adds every native attribute name the element
    /// reports, each fetched by its own native call. A missing value is stored as an empty string.
    /// </summary>
    public IReadOnlyDictionary<string, object?> GetAttributes()
    {
        var attributes = new Dictionary<string, object?>(StringComparer.Ordinal)
        {
            ["NativeHandle"] = NativeHandle,
            [IndexAttribute] = Index,
            [StatesAttribute] = States
        };

        var error = MacAccessibilityNative.AXUIElementCopyAttributeNames(NativeElementHandle, out var namesHandle);
        if (error != AXError.Success || namesHandle == IntPtr.Zero)
        {
            return attributes;
        }

        // The names array is owned here and released when the method returns.
        using var names = new NativeObject(namesHandle, ownsHandle: true);
        if (CoreFoundationConverter.ToManaged(names.Handle) is not IReadOnlyList<object?> nativeList)
        {
            return attributes;
        }

        foreach (var nativeName in nativeList)
        {
            // Non-string entries in the names array are skipped.
            if (nativeName is not string attributeName)
            {
                continue;
            }

            attributes[attributeName] = GetAttribute(attributeName);
        }

        return attributes;
    }

    /// <summary>
    /// Computed names are checked first with ordinal comparison, so they shadow native attributes
    /// of the same name. The result is never null: a failed native read gives an empty string.
    /// </summary>
    public object? GetAttribute(string attributeName)
    {
        if (string.Equals(attributeName, IndexAttribute, StringComparison.Ordinal))
        {
            return Index;
        }

        if (string.Equals(attributeName, nameof(NativeHandle), StringComparison.Ordinal))
        {
            return NativeHandle;
        }

        if (string.Equals(attributeName, StatesAttribute, StringComparison.Ordinal))
        {
            return States;
        }

        return GetNativeAttribute(attributeName) ?? string.Empty;
    }

    /// <summary>
    /// Copies the AX attribute and wraps the owned result so it is released on exit, after
    /// ToManaged has converted it. Returns null when the call fails or yields no value.
    /// </summary>
    private object? GetNativeAttribute(string attributeName)
    {
        using var attribute = CoreFoundationConverter.CreateString(attributeName);
        var error = MacAccessibilityNative.AXUIElementCopyAttributeValue(
            NativeElementHandle,
            attribute.Handle,
            out var valueHandle);

        if (error != AXError.Success || valueHandle == IntPtr.Zero)
        {
            return null;
        }

        using var value = new NativeObject(valueHandle, ownsHandle: true);
        return CoreFoundationConverter.ToManaged(value.Handle);
    }

    public void Dispose()
    {
        _nativeObject.Dispose();
    }

    public override string ToString()
    {
        // Unlike Name, the label uses Identifier rather than Value. Example: role AXButton with
        // title OK prints "AXButton: OK"; with no title, description or identifier it prints just
        // "AXButton".
        var role = string.IsNullOrEmpty(RoleName) ? AXRole.Unknown.ToAXRoleName() : RoleName;
        var name = FirstNotEmpty(Title, Description, Identifier);
        return string.IsNullOrWhiteSpace(name) ? role : $"{role}: {name}";
    }

    /// <summary>
    /// Converted values are formatted with their own ToString, so a boolean becomes "True" or
    /// "False".
    /// </summary>
    private string GetAttributeAsString(string attributeName)
    {
        return GetAttribute(attributeName)?.ToString() ?? string.Empty;
    }

    /// <summary>
    /// Only check boxes, radio buttons and menu items report a check state. Because double.Epsilon
    /// is the smallest positive double, a double counts as checked only at exactly 1.0 and
    /// unchecked only at exactly 0.0. Any other number, such as 0.5, is mixed, and other value
    /// types add nothing.
    /// </summary>
    private void AddCheckedState(ICollection<string> states)
    {
        if (!IsCheckableRole(Role))
        {
            return;
        }

        var value = GetAttribute("AXValue");

        switch (value)
        {
            case bool boolean:
                states.Add(boolean ? "checked" : "unchecked");
                break;
            case double toggleValue when Math.Abs(toggleValue - 1.0) < double.Epsilon:
                states.Add("checked");
                break;
            case double toggleValue when Math.Abs(toggleValue) < double.Epsilon:
                states.Add("unchecked");
                break;
            case double:
                states.Add("mixed");
                break;
            case string text when string.Equals(text, "true", StringComparison.OrdinalIgnoreCase):
                states.Add("checked");
                break;
            case string text when string.Equals(text, "false", StringComparison.OrdinalIgnoreCase):
                states.Add("unchecked");
                break;
        }
    }

    /// <summary>
    /// A false value adds falseState only when one is given. For example, AXHidden false adds
    /// "visible", while AXFocused false adds nothing.
    /// </summary>
    private void AddBooleanState(ICollection<string> states, string attributeName, string trueState, string? falseState = null)
    {
        if (GetAttribute(attributeName) is not bool value)
        {
            return;
        }

        if (value)
        {
            states.Add(trueState);
        }
        else if (falseState is not null)
        {
            states.Add(falseState);
        }
    }

    private static bool IsCheckableRole(AXRole role)
    {
        return role is AXRole.CheckBox or AXRole.RadioButton or AXRole.MenuItem;
    }

    /// <summary>
    /// Compares pointers first, then uses CFEqual for two non-zero native handles. Only elements
    /// without a native handle fall back to the hash, so different non-native elements with
    /// identical properties compare equal.
    /// </summary>
    private bool IsSameElement(IAutomationElement element)
    {
        if (element is INativeAutomationElement nativeElement &&
            NativeElementHandle == nativeElement.NativeElementHandle)
        {
            return true;
        }

        if (element is INativeAutomationElement native)
        {
            return NativeElementHandle != IntPtr.Zero &&
                   native.NativeElementHandle != IntPtr.Zero &&
                   MacAccessibilityNative.CFEqual(NativeElementHandle, native.NativeElementHandle);
        }

        return NativeHandle == element.NativeHandle;
    }

    /// <summary>
    /// Only null and "" are skipped; if every value is empty the result is an empty string.
    /// </summary>
    private static string FirstNotEmpty(params string[] values)
    {
        return values.FirstOrDefault(value => !string.IsNullOrEmpty(value)) ?? string.Empty;
    }

    /// <summary>
    /// Joins process id, role, subrole, identifier, name, value and round-trip invariant-culture
    /// bounds with '|', then hashes the key with FNV-1a. Example key:
    /// "123|AXButton||ok|OK||10|20|80|24". Typing into a field or moving a window changes the
    /// result.
    /// </summary>
    private uint BuildStableNativeHandle()
    {
        var bounds = BoundingRectangle;
        var key = string.Join('|',
            ProcessId.ToString(CultureInfo.InvariantCulture),
            RoleName,
            Subrole,
            AutomationId,
            Name,
            Value,
            bounds.X.ToString("R", CultureInfo.InvariantCulture),
            bounds.Y.ToString("R", CultureInfo.InvariantCulture),
            bounds.Width.ToString("R", CultureInfo.InvariantCulture),
            bounds.Height.ToString("R", CultureInfo.InvariantCulture));

        return StableHash.Fnv1A32(key);
    }
}
