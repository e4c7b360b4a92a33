namespace SherpaAXUI;

public enum MouseButton
{
    Left,
    Right,
    Middle,
}

/// <summary>How FocusWindow brings a window forward; the flags combine.</summary>
[Flags]
public enum FocusWindowMethod
{
    None = 0,
    /// <summary>Activates the window's application so the window takes the keyboard focus.</summary>
    KeyboardFocus = 1,
    /// <summary>Raises the window above the others, as switching to it does.</summary>
    TabWindow = 2,
    Combined = KeyboardFocus | TabWindow,
}
