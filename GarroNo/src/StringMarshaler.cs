/*
 * Custom marshaler for strings. On Windows it uses ordinary BSTRs through Marshal. Elsewhere it
 * converts text to UTF-32 and lets the GarroNo library allocate, measure and free the native
 * string. Each direction picks its branch by the same OS check, so a string made on one side is
 * read and freed by the matching calls.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace GarroNo
{
    [ComVisible(true)]
    public class StringMarshaler : ICustomMarshaler
    {
        static readonly ICustomMarshaler marshalerInstance = new StringMarshaler();

        public static ICustomMarshaler GetInstance(string optionalCookie)
        {
            return marshalerInstance;
        }

        public void CleanUpManagedData(Object managedObj) 
        {
        }

        public void CleanUpNativeData(IntPtr nativeData) 
        {
            if (IsRunningOnWindows())
            {
                Marshal.FreeBSTR(nativeData);
                return;
            }

            // Outside Windows the string came from GarroNoAllocStringLen, so the engine frees it.
            CREBstrAllocation.GarroNoFreeString(nativeData);
        }

        public int GetNativeDataSize() 
        {
            return -1;
        }

        public IntPtr MarshalManagedToNative(Object managedObject)
        {
            // A null string marshals to a null pointer, and MarshalNativeToManaged maps a null
            // pointer back to null.
            if (managedObject == null)
                return IntPtr.Zero;

            string str = managedObject as string;
            if (str == null)
                throw new MarshalDirectiveException("StringMarshaler can only be used on String type.");

            if (IsRunningOnWindows())
            {
                IntPtr bstr = Marshal.StringToBSTR(str);
                return bstr;
            }

            Encoding encoding = CreateEncoder();
            byte[] dataBytes = encoding.GetBytes(str);
            checked
            {
                // UTF-32 uses 4 bytes per code point, so "abc" gives 12 bytes and a length of 3. A
                // character outside the Basic Multilingual Plane counts as one, not two.
                uint length = (uint)(dataBytes.Length / 4);
                IntPtr bstr = CREBstrAllocation.GarroNoAllocStringLen(dataBytes, length);
                return bstr;
            }
        }

        public Object MarshalNativeToManaged(IntPtr nativeData) 
        {
            if (nativeData == IntPtr.Zero) return null;

            if (IsRunningOnWindows())
            {
                string str = Marshal.PtrToStringBSTR(nativeData);
                return str;
            }

            Encoding encoding = CreateEncoder();
            uint length = CREBstrAllocation.GarroNoStringLen(nativeData);

            checked
            {
                // GarroNoStringLen counts characters; times 4 gives the byte count, 5 characters
                // giving 20 bytes.
                uint len = 4 * length;

                byte[] dataBytes = new byte[len];
                // The cast to int is checked too, so more than int.MaxValue bytes throws
                // OverflowException instead of wrapping.
                Marshal.Copy(nativeData, dataBytes, 0, (int)len);

                string str = encoding.GetString(dataBytes);

                return str;
            }
        }

        private static bool IsRunningOnWindows()
        {
            return RuntimeInformation.IsOSPlatform(OSPlatform.Windows);
        }

        private static Encoding CreateEncoder()
        {
            // Little-endian, with no byte order mark, and invalid input is replaced rather than
            // throwing, so a lone surrogate becomes U+FFFD.
            return new System.Text.UTF32Encoding(false, false, false);
        }
    }

    /// <summary>
    /// Cdecl imports from the GarroNo library that allocate, free and measure the non-Windows
    /// strings; len is a character count, not a byte count.
    /// </summary>
    internal struct CREBstrAllocation
    {
        [DllImport("GarroNo", CallingConvention=CallingConvention.Cdecl)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        internal static extern IntPtr GarroNoAllocStringLen(byte[] strUtf32, uint len);

        [DllImport("GarroNo", CallingConvention=CallingConvention.Cdecl)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        internal static extern int GarroNoFreeString(IntPtr bstr);

        [DllImport("GarroNo", CallingConvention=CallingConvention.Cdecl)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        internal static extern uint GarroNoStringLen(IntPtr bstr);
    }
}
