namespace SherpaAXUI.Native;

using System.Runtime.InteropServices;

internal static partial class ImageIONative
{
    private const string ImageIO = "/System/Library/Frameworks/ImageIO.framework/ImageIO";

    /// <summary>
    /// Data must be a mutable data object that receives the encoded bytes.
    /// </summary>
    [LibraryImport(ImageIO)]
    public static partial nint CGImageDestinationCreateWithData(
        nint data,
        nint type,
        nint count,
        nint options);

    [LibraryImport(ImageIO)]
    public static partial void CGImageDestinationAddImage(
        nint destination,
        nint image,
        nint properties);

    /// <summary>
    /// Nothing is written until this returns true.
    /// </summary>
    [LibraryImport(ImageIO)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static partial bool CGImageDestinationFinalize(nint destination);
}
