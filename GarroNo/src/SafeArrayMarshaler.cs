/*
 * Custom marshaler that copies a managed byte[] into a new one-dimensional SAFEARRAY of unsigned
 * bytes and back. Both directions lock the array with SafeArrayAccessData, copy with Marshal.Copy,
 * then call SafeArrayUnaccessData.
 */
using System;
using System.Runtime.InteropServices;

namespace GarroNo
{
    [ComVisible(true)]
    public class SafeArrayMarshaler : ICustomMarshaler
    {
        private static readonly ICustomMarshaler marshalerInstance = new SafeArrayMarshaler();

        /// <summary>
        /// The cookie is ignored, and every request gets the same stateless instance.
        /// </summary>
        public static ICustomMarshaler GetInstance(string optionalCookie)
        {
            return marshalerInstance;
        }

        public void CleanUpManagedData(Object managedObj) 
        {        
        }

        public void CleanUpNativeData(IntPtr nativeData) 
        {
            throw new System.NotImplementedException("CleanUpNativeData");
        }

        public int GetNativeDataSize() 
        {
            // -1 tells the interop layer that the native data is not a fixed-size value type.
            return -1;
        }

        public IntPtr MarshalManagedToNative(Object managedObject)
        {
            if (managedObject == null)
                return IntPtr.Zero;

            byte[] managedArray = managedObject as byte[];
            if (managedArray == null)
                throw new MarshalDirectiveException("SafeArrayMarshaler can only be used on byte[] type.");

            SafeArrayOperations.SAFEARRAYBOUND bound;

            checked
            {
                // The lower bound is 0 with one element per byte, so a 5-byte array becomes
                // indices 0 to 4.
                bound.cElements = (uint)managedArray.Length;
            }

            bound.lLbound = 0;

            IntPtr safeArray = SafeArrayOperations.SafeArrayCreate(SafeArrayOperations.VARTYPE.VT_UI1, 1, ref bound);

            // SafeArrayCreate signals failure with a null pointer rather than an HRESULT.
            if (safeArray == IntPtr.Zero)
                throw new MarshalDirectiveException("SafeArrayCreate failed");

            try
            {
                IntPtr pvData;
                int hr = SafeArrayOperations.SafeArrayAccessData(safeArray, out pvData);
                Marshal.ThrowExceptionForHR(hr);

                if (pvData == IntPtr.Zero)
                    throw new MarshalDirectiveException("SafeArrayAccessData failed");

                Marshal.Copy(managedArray, 0, pvData, managedArray.Length);

                SafeArrayOperations.SafeArrayUnaccessData(safeArray);

                return safeArray;
            }
            catch
            {
                // Any failure after creation destroys the new array before rethrowing, so no
                // half-filled array is returned.
                SafeArrayOperations.SafeArrayDestroy(safeArray);
                throw;
            }
        }

        public Object MarshalNativeToManaged(IntPtr nativeData) 
        {
            if (nativeData == IntPtr.Zero)
                return null;

            int lLbound, uLbound;

            // Dimension indexes start at 1, so this reads the bounds of the only dimension.
            int hr = SafeArrayOperations.SafeArrayGetLBound(nativeData, 1, out lLbound);
            Marshal.ThrowExceptionForHR(hr);

            hr = SafeArrayOperations.SafeArrayGetUBound(nativeData, 1, out uLbound);
            Marshal.ThrowExceptionForHR(hr);

            checked
            {
                // Bounds 0 and 9 give 10 bytes. An empty array, whose upper bound is one below its
                // lower bound, gives 0. Overflow throws OverflowException under checked.
                int length = uLbound - lLbound + 1;
                byte[] managedArray = new byte[length];

                IntPtr pvData;
                hr = SafeArrayOperations.SafeArrayAccessData(nativeData, out pvData);

                Marshal.ThrowExceptionForHR(hr);
                Marshal.Copy(pvData, managedArray, 0, length);

                // The native array is only read and unlocked here, never destroyed.
                SafeArrayOperations.SafeArrayUnaccessData(nativeData);

                return managedArray;
            }
        }
    }

}
