/*
 * Declares the read side of the Accessibility bindings: calls that copy an element's attribute
 * values, its attribute names and the element under a screen point, plus Core Foundation calls
 * that decode the copied values. A copied value's kind is found by comparing CFGetTypeID with the
 * type-ID functions in the main part. It is then decoded by the matching getter below and released
 * by the caller.
 */
using System.Runtime.InteropServices;

namespace SherpaAXUI.Native;

internal static partial class MacAccessibilityNative
{
    /// <summary>
    /// Under the Core Foundation Copy rule the caller owns value on success and must release it,
    /// for example by wrapping it in a NativeObject with ownsHandle true.
    /// </summary>
    [LibraryImport(ApplicationServices)]
    public static partial AXError AXUIElementCopyAttributeValue(
        nint element,
        nint attribute,
        out nint value);

    [LibraryImport(ApplicationServices)]
    public static partial AXError AXUIElementCopyAttributeNames(
        nint element,
        out nint names);

    [LibraryImport(ApplicationServices)]
    public static partial AXError AXUIElementCopyElementAtPosition(
        nint application,
        float x,
        float y,
        out nint element);

    /// <summary>
    /// output must point to memory sized for the struct that type names; the call returns false
    /// when the value does not hold that type.
    /// </summary>
    [LibraryImport(ApplicationServices)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static partial bool AXValueGetValue(
        nint value,
        AXValueType type,
        nint output);

    [LibraryImport(CoreFoundation)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static partial bool CFEqual(nint cf1, nint cf2);

    [LibraryImport(CoreFoundation, StringMarshalling = StringMarshalling.Utf8)]
    public static partial nint CFStringCreateWithCString(
        nint allocator,
        string value,
        uint encoding);

    /// <summary>
    /// bufferSize counts the terminating zero byte, so a size taken from
    /// CFStringGetMaximumSizeForEncoding needs one extra byte; false means the string did not fit
    /// or could not be converted.
    /// </summary>
    [LibraryImport(CoreFoundation, StringMarshalling = StringMarshalling.Utf8)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static partial bool CFStringGetCString(
        nint theString,
        byte[] buffer,
        nint bufferSize,
        uint encoding);

    [LibraryImport(CoreFoundation)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static partial bool CFNumberGetValue(
        nint number,
        nint theType,
        out double value);

    [LibraryImport(CoreFoundation)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static partial bool CFBooleanGetValue(nint boolean);

    [LibraryImport(CoreFoundation)]
    public static partial nint CFDictionaryCreate(
        nint allocator,
        nint[] keys,
        nint[] values,
        nint numValues,
        nint keyCallBacks,
        nint valueCallBacks);
}
