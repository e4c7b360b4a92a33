namespace GarroNo
{
    using __CallingConvention = global::System.Runtime.InteropServices.CallingConvention;
    using __IntPtr = global::System.IntPtr;

    /// <summary>Binder to global functions.</summary>
    public unsafe partial class CppAbi
    {
    }

    [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Explicit, Size = 8)]
    public unsafe partial struct Void
    {
    }
}
