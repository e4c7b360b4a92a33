namespace SherpaAXUI.Native;

using System.Runtime.InteropServices;

/// <summary>
/// The Objective-C runtime calls AppKitNative sends its messages through: class and selector
/// lookup, and objc_msgSend bound once for each argument and return type it is called with.
/// </summary>
internal static partial class ObjectiveCNative
{
    private const string ObjCLibrary = "/usr/lib/libobjc.A.dylib";

    [LibraryImport(ObjCLibrary, StringMarshalling = StringMarshalling.Utf8)]
    public static partial nint objc_getClass(string name);

    [LibraryImport(ObjCLibrary, StringMarshalling = StringMarshalling.Utf8)]
    public static partial nint sel_registerName(string name);

    [LibraryImport(ObjCLibrary, EntryPoint = "objc_msgSend")]
    public static partial nint IntPtr_objc_msgSend(nint receiver, nint selector);

    [LibraryImport(ObjCLibrary, EntryPoint = "objc_msgSend")]
    public static partial nint IntPtr_objc_msgSend_IntPtr(nint receiver, nint selector, nint arg);

    [LibraryImport(ObjCLibrary, EntryPoint = "objc_msgSend")]
    public static partial nint IntPtr_objc_msgSend_Int32(nint receiver, nint selector, int arg);

    [LibraryImport(ObjCLibrary, EntryPoint = "objc_msgSend")]
    public static partial nint IntPtr_objc_msgSend_UIntPtr(nint receiver, nint selector, nuint arg);

    [LibraryImport(ObjCLibrary, EntryPoint = "objc_msgSend")]
    public static partial int Int32_objc_msgSend(nint receiver, nint selector);

    [LibraryImport(ObjCLibrary, EntryPoint = "objc_msgSend")]
    public static partial nuint UIntPtr_objc_msgSend(nint receiver, nint selector);

    [LibraryImport(ObjCLibrary, EntryPoint = "objc_msgSend")]
    [return: MarshalAs(UnmanagedType.U1)]
    public static partial bool Bool_objc_msgSend(nint receiver, nint selector);

    [LibraryImport(ObjCLibrary, EntryPoint = "objc_msgSend")]
    [return: MarshalAs(UnmanagedType.U1)]
    public static partial bool Bool_objc_msgSend_UIntPtr(nint receiver, nint selector, nuint arg);
}
