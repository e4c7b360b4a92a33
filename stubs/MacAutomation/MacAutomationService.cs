// Stand-in for the macOS host behind SherpaAXUI.MacAutomationService (CoreGraphics events,
// accessibility, AppKit activation): the same members, doing their work on the X display named by
// DISPLAY (Xvfb here) through XTEST input and the X window tree. Without a display nothing is
// "trusted", input and lookups do nothing and return null, and the hooks stay silent.
using SherpaAXUI.Input;
using SherpaAXUI.X11Host;

namespace SherpaAXUI;

public sealed class MacAutomationService : IDisposable
{
    private readonly object _sync = new();
    private nint _display;

    public MacAutomationService()
    {
        _display = X11.Open();
    }

    /// <summary>True when the X display can be driven (the stand-in's accessibility permission).</summary>
    public bool IsAccessibilityTrusted => _display != 0;

    /// <summary>Nothing to ask for on X: answers whether the display is reachable.</summary>
    public bool RequestAccessibilityPermission() => IsAccessibilityTrusted;

    public IMouseMoveHook HookMouseMoved() => new XMouseMoveHook();

    public IKeyboardHook HookKeyboard() => new XKeyboardHook();

    public AutomationPoint GetMousePosition()
    {
        lock (_sync)
        {
            if (_display == 0) return new AutomationPoint(0, 0);
            X11.XQueryPointer(_display, X11.XDefaultRootWindow(_display), out _, out _, out int x, out int y, out _, out _, out _);
            return new AutomationPoint(x, y);
        }
    }

    public void MouseMove(double x, double y)
    {
        lock (_sync)
        {
            if (_display == 0) return;
            X11.XTestFakeMotionEvent(_display, -1, (int)x, (int)y, 0);
            X11.XFlush(_display);
        }
    }

    /// <summary>Moves from the current position to (x, y) in steps spread over durationMs.</summary>
    public void LinearMovement(double x, double y, int durationMs, int steps)
    {
        var from = GetMousePosition();
        steps = Math.Max(1, steps);
        for (int i = 1; i <= steps; i++)
        {
            MouseMove(from.X + (x - from.X) * i / steps, from.Y + (y - from.Y) * i / steps);
            if (durationMs > 0) Thread.Sleep(durationMs / steps);
        }
    }

    public void MouseDown(double x, double y, MouseButton button) => Button(x, y, button, true);

    public void MouseUp(double x, double y, MouseButton button) => Button(x, y, button, false);

    public void ClickMouse(double x, double y, MouseButton button)
    {
        Button(x, y, button, true);
        Button(x, y, button, false);
    }

    /// <summary>Scrolls by delta notches: positive up, negative down.</summary>
    public void MouseScroll(int delta)
    {
        lock (_sync)
        {
            if (_display == 0) return;
            uint button = delta > 0 ? 4u : 5u;
            for (int i = 0; i < Math.Abs(delta); i++)
            {
                X11.XTestFakeButtonEvent(_display, button, true, 0);
                X11.XTestFakeButtonEvent(_display, button, false, 0);
            }
            X11.XFlush(_display);
        }
    }

    private void Button(double x, double y, MouseButton button, bool press)
    {
        lock (_sync)
        {
            if (_display == 0) return;
            X11.XTestFakeMotionEvent(_display, -1, (int)x, (int)y, 0);
            uint b = button switch { MouseButton.Right => 3u, MouseButton.Middle => 2u, _ => 1u };
            X11.XTestFakeButtonEvent(_display, b, press, 0);
            X11.XFlush(_display);
        }
    }

    /// <summary>Presses the key of a macOS virtual keycode.</summary>
    public void KeyDown(ushort keycode) => Key(MacKeycodes.Keysym(keycode), true);

    public void KeyUp(ushort keycode) => Key(MacKeycodes.Keysym(keycode), false);

    public void KeyPress(ushort keycode)
    {
        KeyDown(keycode);
        KeyUp(keycode);
    }

    /// <summary>Holds the modifier while the key is pressed, as for Command+A.</summary>
    public void CombineKeys(ushort modifier, ushort keycode)
    {
        KeyDown(modifier);
        KeyPress(keycode);
        KeyUp(modifier);
    }

    /// <summary>Types one character, with Shift when the keyboard has it on the shifted level.</summary>
    public void TypeChar(char c)
    {
        lock (_sync)
        {
            if (_display == 0) return;
            nuint keysym = MacKeycodes.CharKeysym(c);
            byte code = X11.XKeysymToKeycode(_display, keysym);
            if (code == 0) return;
            bool shift = X11.XKeycodeToKeysym(_display, code, 0) != keysym && X11.XKeycodeToKeysym(_display, code, 1) == keysym;
            byte shiftCode = X11.XKeysymToKeycode(_display, 0xFFE1);
            if (shift) X11.XTestFakeKeyEvent(_display, shiftCode, true, 0);
            X11.XTestFakeKeyEvent(_display, code, true, 0);
            X11.XTestFakeKeyEvent(_display, code, false, 0);
            if (shift) X11.XTestFakeKeyEvent(_display, shiftCode, false, 0);
            X11.XFlush(_display);
        }
    }

    private void Key(nuint keysym, bool press)
    {
        lock (_sync)
        {
            if (_display == 0 || keysym == 0) return;
            byte code = X11.XKeysymToKeycode(_display, keysym);
            if (code == 0) return;
            X11.XTestFakeKeyEvent(_display, code, press, 0);
            X11.XFlush(_display);
        }
    }

    /// <summary>The desktop: the root window, with the applications that have windows on it.</summary>
    public IAutomationElement GetDesktopElement()
    {
        if (_display == 0) return null;
        return new XWindowElement(_display, X11.XDefaultRootWindow(_display), null, 0);
    }

    /// <summary>The topmost viewable window under the point; null when there is none.</summary>
    public IAutomationElement GetElementFromPoint(double x, double y)
    {
        return (GetDesktopElement() as XWindowElement)?.Windows().LastOrDefault(w =>
        {
            var b = w.BoundingRectangle;
            return x >= b.X && y >= b.Y && x < b.X + b.Width && y < b.Y + b.Height;
        });
    }

    /// <summary>Raises and focuses the first window of the process; null when it has none.</summary>
    public IAutomationElement FocusWindow(int processId, FocusWindowMethod method)
    {
        return Focus(FindWindow(w => w.ProcessId == processId), method);
    }

    /// <summary>Raises and focuses the first window of the process with this name; null when none.</summary>
    public IAutomationElement FocusWindow(string processName, FocusWindowMethod method)
    {
        return Focus(FindWindow(w => string.Equals(w.ProcessName, processName, StringComparison.OrdinalIgnoreCase)), method);
    }

    /// <summary>Raises and focuses the window that holds the element (an application's first window).</summary>
    public IAutomationElement FocusWindow(IAutomationElement element, FocusWindowMethod method)
    {
        var window = element as XWindowElement;
        if (window != null && window.IsApplication) window = window.Children.OfType<XWindowElement>().FirstOrDefault();
        while (window?.ParentElement != null && window.ParentElement.ParentElement != null && !window.ParentElement.IsApplication) window = window.ParentElement;
        return window?.ParentElement == null ? null : Focus(window, method);
    }

    private XWindowElement FindWindow(Func<XWindowElement, bool> match)
    {
        return (GetDesktopElement() as XWindowElement)?.Windows().FirstOrDefault(match);
    }

    private IAutomationElement Focus(XWindowElement window, FocusWindowMethod method)
    {
        if (window == null) return null;
        lock (_sync)
        {
            if (method.HasFlag(FocusWindowMethod.TabWindow)) X11.XMapRaised(_display, window.Window);
            if (method.HasFlag(FocusWindowMethod.KeyboardFocus)) X11.XSetInputFocus(_display, window.Window, X11.RevertToParent, 0);
            X11.XSync(_display, false);
        }
        return window;
    }

    public void Dispose()
    {
        lock (_sync)
        {
            if (_display != 0) X11.XCloseDisplay(_display);
            _display = 0;
        }
    }
}
