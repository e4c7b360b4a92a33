/*
 * Holds the framework paths, the attribute and action names, and the calls that create elements,
 * write attributes, perform actions and manage Core Foundation object lifetimes. The names are
 * plain strings but the native calls take CFString handles, so each name must go through
 * CFStringCreateWithCString first and be released after use.
 */
using System.Runtime.InteropServices;

namespace SherpaAXUI.Native;

internal static partial class MacAccessibilityNative
{
    private const string ApplicationServices =
        "/System/Library/Frameworks/ApplicationServices.framework/ApplicationServices";

    private const string CoreFoundation =
        "/System/Library/Frameworks/CoreFoundation.framework/CoreFoundation";

    /// <summary>
    /// Attribute names for the copy and set calls; the two action names below go to
    /// AXUIElementPerformAction, and the prompt key goes into the options dictionary for
    /// AXIsProcessTrustedWithOptions.
    /// </summary>
    public const string FocusedWindowAttribute = "AXFocusedWindow";
    public const string MainWindowAttribute = "AXMainWindow";
    public const string WindowsAttribute = "AXWindows";
    public const string ParentAttribute = "AXParent";
    public const string ChildrenAttribute = "AXChildren";
    public const string RoleAttribute = "AXRole";
    public const string SubroleAttribute = "AXSubrole";
    public const string TitleAttribute = "AXTitle";
    public const string DescriptionAttribute = "AXDescription";
    public const string IdentifierAttribute = "AXIdentifier";
    public const string ValueAttribute = "AXValue";
    public const string PositionAttribute = "AXPosition";
    public const string SizeAttribute = "AXSize";
    public const string EnabledAttribute = "AXEnabled";
    public const string FocusedAttribute = "AXFocused";
    public const string SelectedAttribute = "AXSelected";
    public const string ExpandedAttribute = "AXExpanded";
    public const string EditedAttribute = "AXEdited";
    public const string VisitedAttribute = "AXVisited";
    public const string ModalAttribute = "AXModal";
    public const string MainAttribute = "AXMain";
    public const string MinimizedAttribute = "AXMinimized";
    public const string HiddenAttribute = "AXHidden";
    public const string AlternateUIVisibleAttribute = "AXAlternateUIVisible";
    public const string RequiredAttribute = "AXRequired";
    public const string BusyAttribute = "AXBusy";
    public const string RaiseAction = "AXRaise";
    public const string PressAction = "AXPress";
    public const string TrustedCheckOptionPrompt = "AXTrustedCheckOptionPrompt";

    /// <summary>
    /// Returns an owned element that the caller releases; it spans all applications, unlike
    /// AXUIElementCreateApplication, which is bound to one process ID.
    /// </summary>
    [LibraryImport(ApplicationServices)]
    public static partial nint AXUIElementCreateSystemWide();

    [LibraryImport(ApplicationServices)]
    public static partial nint AXUIElementCreateApplication(int pid);

    [LibraryImport(ApplicationServices)]
    public static partial AXError AXUIElementSetAttributeValue(
        nint element,
        nint attribute,
        nint value);

    [LibraryImport(ApplicationServices)]
    public static partial AXError AXUIElementPerformAction(
        nint element,
        nint action);

    [LibraryImport(ApplicationServices)]
    public static partial AXValueType AXValueGetType(nint value);

    /// <summary>
    /// Each owned or retained handle needs exactly one matching CFRelease, which NativeObject
    /// enforces.
    /// </summary>
    [LibraryImport(CoreFoundation)]
    public static partial nint CFRetain(nint cf);

    [LibraryImport(CoreFoundation)]
    public static partial void CFRelease(nint cf);

    /// <summary>
    /// Compare the result with the type-ID functions below to learn what kind of object a copied
    /// attribute value is before choosing a decoder.
    /// </summary>
    [LibraryImport(CoreFoundation)]
    public static partial nint CFGetTypeID(nint cf);

    [LibraryImport(CoreFoundation)]
    public static partial nint CFStringGetTypeID();

    [LibraryImport(CoreFoundation)]
    public static partial nint CFNumberGetTypeID();

    [LibraryImport(CoreFoundation)]
    public static partial nint CFBooleanGetTypeID();

    [LibraryImport(CoreFoundation)]
    public static partial nint CFArrayGetTypeID();

    [LibraryImport(ApplicationServices)]
    public static partial nint AXUIElementGetTypeID();

    [LibraryImport(ApplicationServices)]
    public static partial nint AXValueGetTypeID();

    [LibraryImport(CoreFoundation)]
    public static partial nint CFStringGetLength(nint theString);

    [LibraryImport(CoreFoundation)]
    public static partial nint CFStringGetMaximumSizeForEncoding(
        nint length,
        uint encoding);

    [LibraryImport(CoreFoundation)]
    public static partial long CFArrayGetCount(nint theArray);

    /// <summary>
    /// Get rule: the element is not owned and lives only as long as the array, so retain it
    /// (NativeObject with ownsHandle false) to use it after the array is released; idx must be
    /// below CFArrayGetCount.
    /// </summary>
    [LibraryImport(CoreFoundation)]
    public static partial nint CFArrayGetValueAtIndex(
        nint theArray,
        long idx);

    [LibraryImport(CoreFoundation)]
    public static partial nint CFDataCreateMutable(
        nint allocator,
        nint capacity);

    /// <summary>
    /// CFDataGetBytePtr points into the data object and stays valid only while that object is alive
    /// and unchanged, so copy CFDataGetLength bytes out before releasing it.
    /// </summary>
    [LibraryImport(CoreFoundation)]
    public static partial nint CFDataGetLength(nint theData);

    [LibraryImport(CoreFoundation)]
    public static partial nint CFDataGetBytePtr(nint theData);
}
