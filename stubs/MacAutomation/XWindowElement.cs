// Stand-in for the macOS accessibility tree on the X display: the root window is the desktop and
// the mapped windows under it are its elements (name, bounds, process, children).
using SherpaAXUI.X11Host;

namespace SherpaAXUI;

public sealed class XWindowElement : IAutomationElement
{
    private readonly nint _display;

    internal XWindowElement(nint display, nint window, XWindowElement parent, int index)
    {
        _display = display;
        Window = window;
        ParentElement = parent;
        Index = index;
    }

    public nint Window { get; }
    internal XWindowElement ParentElement { get; }
    private bool IsRoot => ParentElement == null;

    public uint NativeHandle => (uint)Window;
    public int Index { get; }
    public AXRole Role => IsRoot ? AXRole.Desktop : AXRole.Window;
    public string RoleName => Role.ToAXRoleName();
    public string Subrole => string.Empty;
    public string Title => IsRoot ? "Desktop" : XWindows.Name(_display, Window);
    public string Description => string.Empty;
    public string Identifier => IsRoot ? "Desktop" : $"0x{(long)Window:x}";
    public string Value => string.Empty;
    public bool SetValue(string value) => false;
    public string States => string.Empty;
    public string Name => Title;
    public string AutomationId => Identifier;
    public AutomationRect Bounds => XWindows.Bounds(_display, Window);
    public AutomationRect BoundingRectangle => Bounds;
    public IAutomationElement? Parent => ParentElement;
    public IReadOnlyList<IAutomationElement> Childrens => Children;

    public int ProcessId => XWindows.Pid(_display, Window);

    public string ProcessName
    {
        get
        {
            try { return File.ReadAllText($"/proc/{ProcessId}/comm").Trim(); }
            catch { return string.Empty; }
        }
    }

    /// <summary>The viewable child windows, bottom first as X stacks them.</summary>
    public IReadOnlyList<IAutomationElement> Children
    {
        get
        {
            var list = new List<IAutomationElement>();
            foreach (var child in XWindows.ViewableChildren(_display, Window))
                list.Add(new XWindowElement(_display, child, this, list.Count));
            return list;
        }
    }

    public IReadOnlyDictionary<string, object?> GetAttributes()
    {
        return new Dictionary<string, object?>(StringComparer.Ordinal)
        {
            ["AXRole"] = RoleName,
            ["AXTitle"] = Title,
            ["Name"] = Name,
            ["AutomationId"] = AutomationId,
            ["NativeHandle"] = NativeHandle,
            ["Index"] = Index,
            ["ProcessId"] = ProcessId,
            ["AXChildren"] = Children,
        };
    }

    public object? GetAttribute(string attributeName)
    {
        return GetAttributes().TryGetValue(attributeName, out var value) ? value : string.Empty;
    }

    public override string ToString() => $"{RoleName} \"{Name}\" {Bounds}";
}

internal static class XWindows
{
    public static string Name(nint display, nint window)
    {
        if (X11.XFetchName(display, window, out var name) == 0 || name == 0) return string.Empty;
        try { return System.Runtime.InteropServices.Marshal.PtrToStringUTF8(name) ?? string.Empty; }
        finally { X11.XFree(name); }
    }

    public static AutomationRect Bounds(nint display, nint window)
    {
        if (X11.XGetWindowAttributes(display, window, out var a) == 0) return AutomationRect.Empty;
        X11.XTranslateCoordinates(display, window, X11.XDefaultRootWindow(display), 0, 0, out int x, out int y, out _);
        return new AutomationRect(x, y, a.width, a.height);
    }

    public static bool IsViewable(nint display, nint window)
    {
        return X11.XGetWindowAttributes(display, window, out var a) != 0 && a.map_state == X11.IsViewable;
    }

    public static List<nint> ViewableChildren(nint display, nint window)
    {
        var result = new List<nint>();
        if (X11.XQueryTree(display, window, out _, out _, out var children, out uint count) == 0) return result;
        try
        {
            for (int i = 0; i < count; i++)
            {
                nint child = System.Runtime.InteropServices.Marshal.ReadIntPtr(children, i * nint.Size);
                if (IsViewable(display, child)) result.Add(child);
            }
        }
        finally
        {
            if (children != 0) X11.XFree(children);
        }
        return result;
    }

    /// <summary>The window's _NET_WM_PID, looked for on the window and then on its children; 0 when none.</summary>
    public static int Pid(nint display, nint window)
    {
        nint atom = X11.XInternAtom(display, "_NET_WM_PID", true);
        if (atom == 0) return 0;
        int pid = ReadCardinal(display, window, atom);
        if (pid > 0) return pid;
        foreach (var child in ViewableChildren(display, window))
        {
            pid = ReadCardinal(display, child, atom);
            if (pid > 0) return pid;
        }
        return 0;
    }

    private static int ReadCardinal(nint display, nint window, nint atom)
    {
        const int XA_CARDINAL = 6;
        if (X11.XGetWindowProperty(display, window, atom, 0, 1, false, XA_CARDINAL, out _, out int format, out nuint items, out _, out var prop) != 0 || prop == 0)
            return 0;
        try { return items > 0 && format == 32 ? (int)System.Runtime.InteropServices.Marshal.ReadIntPtr(prop) : 0; }
        finally { X11.XFree(prop); }
    }
}
