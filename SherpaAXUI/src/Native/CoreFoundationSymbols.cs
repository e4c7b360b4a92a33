/*
 * Reads exported Core Foundation constants by name through NativeLibrary. Boolean and
 * run-loop-mode exports hold an object reference, so they are dereferenced; the callback exports
 * are structs, so their own address is returned.
 */
using System.Runtime.InteropServices;

namespace SherpaAXUI.Native;

internal static class CoreFoundationSymbols
{
    private const string CoreFoundation = "/System/Library/Frameworks/CoreFoundation.framework/CoreFoundation";

    public static nint BooleanTrue => Marshal.ReadIntPtr(GetSymbol("kCFBooleanTrue"));
    public static nint BooleanFalse => Marshal.ReadIntPtr(GetSymbol("kCFBooleanFalse"));
    public static nint StringDictionaryKeyCallBacks => GetSymbol("kCFCopyStringDictionaryKeyCallBacks");
    public static nint TypeDictionaryValueCallBacks => GetSymbol("kCFTypeDictionaryValueCallBacks");
    public static nint RunLoopDefaultMode => Marshal.ReadIntPtr(GetSymbol("kCFRunLoopDefaultMode"));

    private static nint GetSymbol(string name)
    {
        // The framework is loaded again on each property read, before the symbol is looked up in
        // it.
        var library = NativeLibrary.Load(CoreFoundation);
        return NativeLibrary.GetExport(library, name);
    }
}
