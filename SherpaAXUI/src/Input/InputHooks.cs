namespace SherpaAXUI.Input;

/// <summary>A global mouse-move hook; MouseMoved is raised while it is started.</summary>
public interface IMouseMoveHook : IDisposable
{
    event EventHandler<MouseMoveEventArgs> MouseMoved;

    /// <summary>True marks the moves that follow as made by the automation itself.</summary>
    bool IsSimulate { get; set; }

    void StartMouHook();

    void StopMouHook();
}

/// <summary>A global keyboard hook; KeyUp is raised for each released key while it is started.</summary>
public interface IKeyboardHook : IDisposable
{
    event EventHandler<KeyUpEventArgs> KeyUp;

    /// <summary>True marks the keys that follow as typed by the automation itself.</summary>
    bool IsSimulate { get; set; }

    void StartKeyHook();

    void StopKeyHook();
}

public class MouseMoveEventArgs : EventArgs
{
    public MouseMoveEventArgs(double x, double y, bool isSimulated)
    {
        X = x;
        Y = y;
        IsSimulated = isSimulated;
    }

    public double X { get; }
    public double Y { get; }
    public bool IsSimulated { get; }
}

public class KeyUpEventArgs : EventArgs
{
    public KeyUpEventArgs(KeyboardKey key, ushort keycode, bool isSimulated)
    {
        Key = key;
        Keycode = keycode;
        IsSimulated = isSimulated;
    }

    public KeyboardKey Key { get; }

    /// <summary>The virtual keycode of the released key.</summary>
    public ushort Keycode { get; }

    public bool IsSimulated { get; }
}

/// <summary>The keys a hook reports by name; every other key is Other (see KeyUpEventArgs.Keycode).</summary>
public enum KeyboardKey
{
    Other = 0,
    Escape,
    LeftControl,
    RightControl,
    LeftShift,
    RightShift,
    LeftOption,
    RightOption,
    LeftCommand,
    RightCommand,
}
