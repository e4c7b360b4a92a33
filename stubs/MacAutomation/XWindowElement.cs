// Stand-in for the macOS accessibility tree on the X display: the root window is the desktop,
// each process that has windows on it is an application under the desktop (as macOS lists its
// running applications), and the process's mapped windows are that application's windows (name,
// bounds, process).
using SherpaAXUI.X11Host;

namespace SherpaAXUI;

public sealed class XWindowElement : IAutomationElement
{
    private readonly nint _display;
    private readonly int _pid;

    /// <summary>The desktop (no parent) or one window.</summary>
    internal XWindowElement(nint display, nint window, XWindowElement parent, int index)
    {
        _display = display;
        Window = window;
        ParentElement = parent;
    }

    /// <summary>The application of process <paramref name="pid"/> under the desktop.</summary>
    private XWindowElement(nint display, XWindowElement desktop, int pid, int index)
    {
        _display = display;
        ParentElement = desktop;
        _pid = pid;
        IsApplication = true;
    }

    public nint Window { get; }
    internal XWindowElement ParentElement { get; }
    private bool IsRoot => ParentElement == null;
    internal bool IsApplication { get; }

    public uint NativeHandle => IsApplication ? 0x80000000u | (uint)_pid : (uint)Window;
    /// <summary>The place among its parent's children now (windows are restacked as they are raised).</summary>
    public int Index => IsRoot ? 0 : Math.Max(0, ParentElement.Children.Cast<XWindowElement>().ToList().FindIndex(c => c.Window == Window && c._pid == _pid));
    public AXRole Role => IsRoot ? AXRole.Desktop : IsApplication ? AXRole.Application : AXRole.Window;
    public string RoleName => Role.ToAXRoleName();
    public string Subrole => string.Empty;
    public string Title => IsRoot ? "Desktop" : IsApplication ? ProcessName : XWindows.Name(_display, Window);
    public string Description => string.Empty;
    public string Identifier => IsRoot ? "Desktop" : IsApplication ? string.Empty : $"0x{(long)Window:x}";
    public string Value { get => string.Empty; set => SetValue(value); }
    public bool SetValue(string value) => false;
    public string States => string.Empty;
    public string Name => Title;
    public string AutomationId => Identifier;

    /// <summary>A window's place on the screen; an application spans its windows.</summary>
    public AutomationRect Bounds
    {
        get
        {
            if (!IsApplication) return XWindows.Bounds(_display, Window);
            var all = Children.Select(w => w.Bounds).Where(b => !b.IsEmpty).ToList();
            if (all.Count == 0) return AutomationRect.Empty;
            double left = all.Min(b => b.X), top = all.Min(b => b.Y);
            return new AutomationRect(left, top, all.Max(b => b.X + b.Width) - left, all.Max(b => b.Y + b.Height) - top);
        }
    }

    public AutomationRect BoundingRectangle => Bounds;
    public IAutomationElement? Parent => ParentElement;
    public IReadOnlyList<IAutomationElement> Childrens => Children;

    public int ProcessId => IsRoot ? 0 : IsApplication ? _pid : ParentElement.IsApplication ? ParentElement._pid : XWindows.Pid(_display, Window);

    public string ProcessName
    {
        get
        {
            if (ProcessId <= 0) return string.Empty;
            try
            {
                using var process = System.Diagnostics.Process.GetProcessById(ProcessId);
                // Debian's chromium stands in for Google Chrome, under the name the agent knows
                return process.ProcessName is "chromium" or "chrome" ? "Google Chrome" : process.ProcessName;
            }
            catch
            {
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// The desktop's applications (one per process, in the order their first window is stacked;
    /// a window of no known process stands by itself), an application's windows, bottom first
    /// as X stacks them.
    /// </summary>
    public IReadOnlyList<IAutomationElement> Children
    {
        get
        {
            var list = new List<IAutomationElement>();
            if (IsApplication)
            {
                foreach (var window in XWindows.ViewableChildren(_display, X11.XDefaultRootWindow(_display)))
                    if (XWindows.Pid(_display, window) == _pid)
                        list.Add(new XWindowElement(_display, window, this, list.Count));
            }
            else if (IsRoot)
            {
                var pids = new HashSet<int>();
                foreach (var window in XWindows.ViewableChildren(_display, Window))
                {
                    int pid = XWindows.Pid(_display, window);
                    if (pid <= 0)
                        list.Add(new XWindowElement(_display, window, this, list.Count));
                    else if (pids.Add(pid))
                        list.Add(new XWindowElement(_display, this, pid, list.Count));
                }
            }
            return list;
        }
    }

    /// <summary>Every window on the desktop, bottom first, each under its application.</summary>
    internal IEnumerable<XWindowElement> Windows() =>
        Children.OfType<XWindowElement>().SelectMany(c => c.IsApplication ? c.Children.OfType<XWindowElement>() : new[] { c });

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
