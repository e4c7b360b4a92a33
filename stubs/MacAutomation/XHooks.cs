// Stand-in for the macOS host's global event taps: the pointer and the keyboard of the X display
// are polled on a background thread while a hook is started.
using SherpaAXUI.Input;
using SherpaAXUI.X11Host;

namespace SherpaAXUI;

internal abstract class XPollingHook : IDisposable
{
    private Thread _thread;
    private volatile bool _run;

    public bool IsSimulate { get; set; }

    protected void Start()
    {
        if (_run) return;
        _run = true;
        _thread = new Thread(Loop) { IsBackground = true, Name = GetType().Name };
        _thread.Start();
    }

    protected void Stop()
    {
        _run = false;
        _thread?.Join(1000);
        _thread = null;
    }

    private void Loop()
    {
        // A new connection can be refused for a moment (many clients connecting at once): the hook
        // tries again while it runs, as an event tap once started does not miss a later key.
        nint display;
        while ((display = X11.Open()) == 0 && _run) Thread.Sleep(100);
        if (display == 0) { _run = false; return; }
        try
        {
            while (_run)
            {
                Poll(display);
                Thread.Sleep(30);
            }
        }
        finally
        {
            X11.XCloseDisplay(display);
        }
    }

    protected abstract void Poll(nint display);

    public void Dispose() => Stop();
}

internal sealed class XMouseMoveHook : XPollingHook, IMouseMoveHook
{
    private int _x = int.MinValue, _y = int.MinValue;

    public event EventHandler<MouseMoveEventArgs> MouseMoved;

    public void StartMouHook() => Start();

    public void StopMouHook() => Stop();

    protected override void Poll(nint display)
    {
        if (!X11.XQueryPointer(display, X11.XDefaultRootWindow(display), out _, out _, out int x, out int y, out _, out _, out _)) return;
        if (x == _x && y == _y) return;
        bool first = _x == int.MinValue;
        _x = x;
        _y = y;
        if (!first) MouseMoved?.Invoke(this, new MouseMoveEventArgs(x, y, IsSimulate));
    }
}

internal sealed class XKeyboardHook : XPollingHook, IKeyboardHook
{
    private byte[] _last = new byte[32];

    public event EventHandler<KeyUpEventArgs> KeyUp;

    public void StartKeyHook() => Start();

    public void StopKeyHook() => Stop();

    protected override void Poll(nint display)
    {
        var keys = new byte[32];
        X11.XQueryKeymap(display, keys);
        for (int code = 8; code < 256; code++)
        {
            bool was = (_last[code / 8] & (1 << (code % 8))) != 0;
            bool now = (keys[code / 8] & (1 << (code % 8))) != 0;
            if (was && !now)
            {
                nuint keysym = X11.XKeycodeToKeysym(display, (byte)code, 0);
                KeyUp?.Invoke(this, new KeyUpEventArgs(ToKeyboardKey(keysym), MacKeycodes.MacKeycode(keysym), IsSimulate));
            }
        }
        _last = keys;
    }

    private static KeyboardKey ToKeyboardKey(nuint keysym) => keysym switch
    {
        0xFF1B => KeyboardKey.Escape,
        0xFFE3 => KeyboardKey.LeftControl,
        0xFFE4 => KeyboardKey.RightControl,
        0xFFE1 => KeyboardKey.LeftShift,
        0xFFE2 => KeyboardKey.RightShift,
        0xFFE9 => KeyboardKey.LeftOption,
        0xFFEA => KeyboardKey.RightOption,
        0xFFEB => KeyboardKey.LeftCommand,
        0xFFEC => KeyboardKey.RightCommand,
        _ => KeyboardKey.Other,
    };
}
