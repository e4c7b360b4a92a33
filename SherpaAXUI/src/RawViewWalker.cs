using SherpaAXUI.Native;

namespace SherpaAXUI;

/// <summary>Provides raw-view navigation between automation elements.</summary>
public static class RawViewWalker
{
    /// <summary>
    /// Returns the first child of the supplied element.
    /// </summary>
    /// <param name="element">The element whose child should be returned.</param>
    /// <returns>The first child element, or null when no child is available.</returns>
    public static IAutomationElement? GetFirstChildElement(IAutomationElement element)
    {
        ArgumentNullException.ThrowIfNull(element);
        // Only the cached Children list is consulted; an empty list yields null rather than an
        // exception.
        return element.Children.Count > 0 ? element.Children[0] : null;
    }

    /// <summary>
    /// Returns the element immediately following the supplied element in its parent.
    /// </summary>
    /// <param name="element">The element whose next sibling should be returned.</param>
    /// <returns>The next sibling element, or null when none exists.</returns>
    public static IAutomationElement? GetNextSiblingElement(IAutomationElement element)
    {
        ArgumentNullException.ThrowIfNull(element);

        var parent = element.Parent;
        // A root element has no parent and therefore no siblings in either direction.
        if (parent is null)
        {
            return null;
        }

        var siblings = parent.Children;
        var index = GetElementIndex(element, siblings);
        // A negative index means the element was not found among its parent's children, which
        // yields null, the same as being last.
        return index >= 0 && index + 1 < siblings.Count ? siblings[index + 1] : null;
    }

    /// <summary>
    /// Returns the element immediately preceding the supplied element in its parent.
    /// </summary>
    /// <param name="element">The element whose previous sibling should be returned.</param>
    /// <returns>The previous sibling element, or null when none exists.</returns>
    public static IAutomationElement? GetPreviousSiblingElement(IAutomationElement element)
    {
        ArgumentNullException.ThrowIfNull(element);

        var parent = element.Parent;
        if (parent is null)
        {
            return null;
        }

        var siblings = parent.Children;
        var index = GetElementIndex(element, siblings);
        // Index 0 (first child) and -1 (not found) both give null.
        return index > 0 ? siblings[index - 1] : null;
    }

    /// <summary>
    /// The element's own Index is tried first as a fast path, but it is trusted only when the
    /// sibling at that position is the same element; otherwise a linear scan runs, returning -1 if
    /// nothing matches.
    /// </summary>
    private static int GetElementIndex(IAutomationElement element, IReadOnlyList<IAutomationElement> siblings)
    {
        var embeddedIndex = element.Index;
        if (embeddedIndex >= 0 && embeddedIndex < siblings.Count && IsSameElement(element, siblings[embeddedIndex]))
        {
            return embeddedIndex;
        }

        for (var i = 0; i < siblings.Count; i++)
        {
            if (IsSameElement(element, siblings[i]))
            {
                return i;
            }
        }

        return -1;
    }

    private static bool IsSameElement(IAutomationElement first, IAutomationElement second)
    {
        // Equal managed handles are a cheap match; otherwise two distinct wrappers of the same
        // accessibility object are compared with CFEqual.
        if (first.NativeHandle == second.NativeHandle)
        {
            return true;
        }

        // Zero native handles are excluded so that CFEqual is never called with a null reference.
        return first is INativeAutomationElement firstNative &&
               second is INativeAutomationElement secondNative &&
               firstNative.NativeElementHandle != IntPtr.Zero &&
               secondNative.NativeElementHandle != IntPtr.Zero &&
               MacAccessibilityNative.CFEqual(firstNative.NativeElementHandle, secondNative.NativeElementHandle);
    }
}
