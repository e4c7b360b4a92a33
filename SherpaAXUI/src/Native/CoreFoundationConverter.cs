/*
 * Turns Core Foundation and Accessibility values into managed .NET objects, and managed strings
 * into owned CFString handles. ToManaged reads a value's CF type ID and hands it to a matching
 * converter: strings, numbers, booleans, arrays (converted element by element through ToManaged
 * again), and AXValue geometry. AXUIElement handles become AutomationElement wrappers, and any
 * other type is returned as the unchanged raw handle.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace SherpaAXUI.Native;

internal static class CoreFoundationConverter
{
    /// <summary>
    /// This encoding is used for every CFString conversion in both directions.
    /// </summary>
    private const uint Utf8 = 0x08000100;
    /// <summary>
    /// This type code makes CFNumberGetValue write a double, so every CFNumber becomes a double
    /// whatever its stored type.
    /// </summary>
    private const int CFNumberDoubleType = 13;

    public static NativeObject CreateString(string value)
    {
        var handle = MacAccessibilityNative.CFStringCreateWithCString(IntPtr.Zero, value, Utf8);
        // The true flag gives the NativeObject ownership of the created CFString, so the caller
        // must dispose it.
        return new NativeObject(handle, true);
    }

    public static object? ToManaged(nint value)
    {
        if (value == IntPtr.Zero)
        {
            return null;
        }

        var typeId = MacAccessibilityNative.CFGetTypeID(value);
        if (typeId == MacAccessibilityNative.CFStringGetTypeID())
        {
            return ToString(value);
        }

        if (typeId == MacAccessibilityNative.CFNumberGetTypeID())
        {
            // If CFNumberGetValue reports failure, the result is null instead of a partly
            // converted number.
            return MacAccessibilityNative.CFNumberGetValue(value, CFNumberDoubleType, out double number)
                ? number
                : null;
        }

        if (typeId == MacAccessibilityNative.CFBooleanGetTypeID())
        {
            return MacAccessibilityNative.CFBooleanGetValue(value);
        }

        if (typeId == MacAccessibilityNative.CFArrayGetTypeID())
        {
            return ToArray(value);
        }

        if (typeId == MacAccessibilityNative.AXValueGetTypeID())
        {
            return ToAxValue(value);
        }

        // AXUIElement handles are wrapped with false as the second argument, and any unrecognised
        // CF type falls through as the raw handle.
        return typeId == MacAccessibilityNative.AXUIElementGetTypeID() ? new AutomationElement(value, false) : value;
    }

    public static string? ToString(nint value)
    {
        var length = MacAccessibilityNative.CFStringGetLength(value);
        // One byte is added for the NUL terminator that CFStringGetCString writes; an empty string
        // gives a maximum size of 0, so size is 1 and string.Empty is returned with no copy.
        var size = MacAccessibilityNative.CFStringGetMaximumSizeForEncoding(length, Utf8).ToInt64() + 1;
        if (size <= 1)
        {
            return string.Empty;
        }

        var buffer = new byte[size];
        if (!MacAccessibilityNative.CFStringGetCString(value, buffer, buffer.Length, Utf8))
        {
            return null;
        }

        // The buffer is sized for the worst case, so decoding stops at the first NUL and the
        // unused tail is not turned into characters.
        var terminator = Array.IndexOf(buffer, (byte)0);
        var byteCount = terminator >= 0 ? terminator : buffer.Length;
        return Encoding.UTF8.GetString(buffer, 0, byteCount);
    }

    private static IReadOnlyList<object?> ToArray(nint value)
    {
        var count = MacAccessibilityNative.CFArrayGetCount(value);
        // The capacity is clamped to int range, and each element goes back through ToManaged, so
        // nested arrays and elements convert the same way.
        var result = new List<object?>((int)Math.Min(count, int.MaxValue));
        for (long i = 0; i < count; i++)
        {
            var item = MacAccessibilityNative.CFArrayGetValueAtIndex(value, i);
            result.Add(ToManaged(item));
        }

        return result;
    }

    private static object? ToAxValue(nint value)
    {
        var type = MacAccessibilityNative.AXValueGetType(value);
        var size = type switch
        {
            AXValueType.CGPoint => Marshal.SizeOf<CGPoint>(),
            AXValueType.CGSize => Marshal.SizeOf<CGSize>(),
            AXValueType.CGRect => Marshal.SizeOf<CGRect>(),
            _ => 0
        };

        // AXValue types other than point, size and rect have no managed form here and are returned
        // as the raw handle.
        if (size == 0)
        {
            return value;
        }

        // The unmanaged buffer is sized for the chosen struct and freed in the finally block, on
        // the failure path as well.
        var buffer = Marshal.AllocHGlobal(size);
        try
        {
            if (!MacAccessibilityNative.AXValueGetValue(value, type, buffer))
            {
                return null;
            }

            return type switch
            {
                AXValueType.CGPoint => ToAutomationPoint(Marshal.PtrToStructure<CGPoint>(buffer)),
                AXValueType.CGSize => Marshal.PtrToStructure<CGSize>(buffer),
                AXValueType.CGRect => ToAutomationRect(Marshal.PtrToStructure<CGRect>(buffer)),
                _ => value
            };
        }
        finally
        {
            Marshal.FreeHGlobal(buffer);
        }
    }

    private static AutomationPoint ToAutomationPoint(CGPoint point)
    {
        return new AutomationPoint(point.X, point.Y);
    }

    private static AutomationRect ToAutomationRect(CGRect rect)
    {
        return new AutomationRect(rect.Origin.X, rect.Origin.Y, rect.Size.Width, rect.Size.Height);
    }
}
