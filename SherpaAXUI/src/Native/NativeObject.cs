/*
 * Wraps a Core Foundation handle so it is released once: a borrowed handle is retained on
 * construction, an owned one is adopted as is, and Dispose releases and zeroes it, so a second
 * call does nothing.
 */
namespace SherpaAXUI.Native;

internal sealed class NativeObject : IDisposable
{
    private nint _handle;

    public NativeObject(nint handle, bool ownsHandle)
    {
        _handle = ownsHandle || handle == nint.Zero
            ? handle
            : MacAccessibilityNative.CFRetain(handle);
    }

    public nint Handle => _handle;

    public void Dispose()
    {
        if (_handle == nint.Zero)
        {
            return;
        }

        MacAccessibilityNative.CFRelease(_handle);
        _handle = nint.Zero;
    }
}
