using System;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;

namespace GarroNo
{
    /// <summary>
    /// The COM root interface of every wrapper over a native object. Wrappers found by address
    /// through this map are shared between the interfaces of one native object.
    /// </summary>
    public interface IUnknown
    {
        internal static readonly ConcurrentDictionary<IntPtr, WeakReference<IUnknown>> NativeToManagedMap = new ConcurrentDictionary<IntPtr, WeakReference<IUnknown>>();
    }

    public abstract partial class ISeparatorBlock : IUnknown
    {
    }

    public abstract partial class ILayoutBlocks : IUnknown
    {
    }

    public abstract partial class ICheckmarkGroup : IUnknown
    {
    }

    /// <summary>
    /// IErrorInfo of the engine's last failure: slots 3..7 of its vtable after IUnknown's three
    /// (GetGUID, GetSource, GetDescription, GetHelpFile, GetHelpContext).
    /// </summary>
    internal unsafe partial class ErrorInfoWrapper
    {
        private ErrorInfoWrapper(void* native, bool skipVTables = false)
        {
            __Instance = new IntPtr(native);
        }

        private void CallRelease()
        {
            GarroNoHelpers.ReleaseNative(__Instance);
        }

        internal string GetDescription()
        {
            IntPtr text = IntPtr.Zero;
            var vtable = *(void***)__Instance;
            int hr = ((delegate* unmanaged[Stdcall]<IntPtr, IntPtr*, int>)vtable[5])(__Instance, &text);
            if (hr < 0 || text == IntPtr.Zero)
                return null;
            var marshaler = StringMarshaler.GetInstance(null);
            string result = (string)marshaler.MarshalNativeToManaged(text);
            marshaler.CleanUpNativeData(text);
            return result;
        }
    }

    /// <summary>
    /// IConnectionPointContainer: FindConnectionPoint is slot 4 (after IUnknown and
    /// EnumConnectionPoints).
    /// </summary>
    internal unsafe partial class ConnectionPointContainerWrapper
    {
        private ConnectionPointContainerWrapper(void* native, bool skipVTables = false)
        {
            __Instance = new IntPtr(native);
        }

        private void CallRelease()
        {
            GarroNoHelpers.ReleaseNative(__Instance);
        }

        internal void FindConnectionPoint(ref Guid riid, out ConnectionPointWrapper connectionPoint)
        {
            IntPtr point = IntPtr.Zero;
            var vtable = *(void***)__Instance;
            fixed (Guid* iid = &riid)
                HResultChecker.ThrowExceptionForHR(((delegate* unmanaged[Stdcall]<IntPtr, Guid*, IntPtr*, int>)vtable[4])(__Instance, iid, &point));
            connectionPoint = ConnectionPointWrapper.__CreateInstance(point);
        }
    }

    /// <summary>
    /// IConnectionPoint: Advise and Unadvise are slots 5 and 6 (after IUnknown,
    /// GetConnectionInterface and GetConnectionPointContainer).
    /// </summary>
    internal unsafe partial class ConnectionPointWrapper
    {
        private ConnectionPointWrapper(void* native, bool skipVTables = false)
        {
            __Instance = new IntPtr(native);
        }

        private void CallRelease()
        {
            GarroNoHelpers.ReleaseNative(__Instance);
        }

        internal void Advise(IntPtr sink, out int cookie)
        {
            int value = 0;
            var vtable = *(void***)__Instance;
            HResultChecker.ThrowExceptionForHR(((delegate* unmanaged[Stdcall]<IntPtr, IntPtr, int*, int>)vtable[5])(__Instance, sink, &value));
            cookie = value;
        }

        internal void Unadvise(int cookie)
        {
            var vtable = *(void***)__Instance;
            HResultChecker.ThrowExceptionForHR(((delegate* unmanaged[Stdcall]<IntPtr, int, int>)vtable[6])(__Instance, cookie));
        }
    }

    public static partial class HResultChecker
    {
        /// <summary>
        /// Throws for a failed HRESULT: on Windows as the runtime maps it, elsewhere with the
        /// description the engine left in its error info.
        /// </summary>
        public static void ThrowExceptionForHR(int hr)
        {
            if (hr >= 0)
                return;
            if (IsRunningOnWindows())
                Marshal.ThrowExceptionForHR(hr);
            string description = null;
            if (CREGetErrorInfo.GetGarroNoErrorInfo(0, out IntPtr errorInfo) == 0 && errorInfo != IntPtr.Zero)
            {
                using (var info = ErrorInfoWrapper.__CreateInstance(errorInfo))
                    description = info.GetDescription();
            }
            throw new COMException(description, hr);
        }
    }
}
