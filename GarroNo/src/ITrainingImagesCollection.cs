/*
 * Abstract managed wrapper for a native collection of ITrainingImage objects. It offers read and
 * write by index, insertion, appending, single and full deletion, Count and Application, all as
 * abstract members a derived class supplies. __GetOrCreateInstance searches the address-keyed map
 * kept by IEnumerable and reuses a live entry only if it is an ITrainingImagesCollection;
 * otherwise it creates one, counts it and registers it. Equality and hashing go by native address,
 * and each static hook returns one fixed negative code without touching its outputs.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace GarroNo
{
    /// <summary>
    /// Collection of provided <see cref="ITrainingImage"/> objects.
    /// </summary>
    public unsafe abstract partial class ITrainingImagesCollection : IEnumerable, IDisposable
    {
        /// <summary>
        /// Size = 8 covers exactly one pointer-sized field at offset 0.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Calling convention and EntryPoint must match the native export exactly, or binding
            /// fails on first call.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ITrainingImagesCollection@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ITrainingImagesCollection@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// Static delegate slot, one per class, beside the hook of the same name.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetEnumeratorDelegateInstance;

        /// <summary>
        /// Returns 0x80004001 cast unchecked to int, giving -2147467263; Result is never written.
        /// </summary>
        private static int _GetEnumeratorDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_int_IntPtr _GetElementDelegateInstance;

        private static int _GetElementDelegateHook(global::System.IntPtr __instance, int Index, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// Value is a raw address here, where the abstract PutElement takes an ITrainingImage.
        /// </summary>
        private static Delegates.Func_int_IntPtr_int_IntPtr _PutElementDelegateInstance;

        private static int _PutElementDelegateHook(global::System.IntPtr __instance, int Index, global::System.IntPtr Value)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetCountDelegateInstance;

        private static unsafe int _GetCountDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_int_IntPtr _ItemDelegateInstance;

        private static int _ItemDelegateHook(global::System.IntPtr __instance, int Index, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// Value precedes Index, in the same order as the managed InsertAt.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr_int _InsertAtDelegateInstance;

        private static int _InsertAtDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Value, int Index)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _AddDelegateInstance;

        private static int _AddDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Value)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_int _DeleteAtDelegateInstance;

        /// <summary>
        /// Index is neither checked nor used; the same fixed code comes back.
        /// </summary>
        private static int _DeleteAtDelegateHook(global::System.IntPtr __instance, int Index)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr _DeleteAllDelegateInstance;

        private static int _DeleteAllDelegateHook(global::System.IntPtr __instance)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// GetElement and PutElement back the Element indexer. The separate Item member is not used
        /// by it.
        /// </summary>
        public abstract ITrainingImage GetElement(int Index);

        public abstract void PutElement(int Index, ITrainingImage Value);

        public abstract IEngine GetApplication();

        public abstract int GetCount();

        public abstract ITrainingImage Item(int Index);

        public abstract void InsertAt(ITrainingImage Value, int Index);

        /// <summary>
        /// Add takes the image wrapper; where it lands in the collection is up to the derived
        /// class.
        /// </summary>
        public abstract void Add(ITrainingImage Value);

        public abstract void DeleteAt(int Index);

        public abstract void DeleteAll();

        /// <summary>
        /// Both factories build an ITrainingImagesCollectionInternal and differ only in the final
        /// flag: false here, true from a hook.
        /// </summary>
        internal static ITrainingImagesCollection __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new ITrainingImagesCollectionInternal(native.ToPointer(), skipVTables, false);
        }

        internal static ITrainingImagesCollection __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new ITrainingImagesCollectionInternal(native.ToPointer(), skipVTables, true);
        }

        internal static ITrainingImagesCollection __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            // Null for a zero address.
            if (native == global::System.IntPtr.Zero) return null;

            WeakReference<IEnumerable> w;
            IEnumerable x;
            // The IEnumerable map is keyed only by address, so an entry of another subclass is
            // bypassed. That case, like a collected target, ends in a new wrapper below.
            if (IEnumerable.NativeToManagedMap.TryGetValue(native, out w) &&
                w.TryGetTarget(out x))
            {
                if (x is ITrainingImagesCollection)
                {
                    // Reuse from a hook does not raise the count.
                    if (!calledFromHook)
                        ((ITrainingImagesCollection) x).__AddrefCallsCount++;

                    return (ITrainingImagesCollection) x;
                }
            }

            // A new wrapper is counted whether or not a hook asked for it.
            x = calledFromHook ?
                ITrainingImagesCollection.__CreateInstanceFromHook(native) : ITrainingImagesCollection.__CreateInstanceNoHook(native);
            ((ITrainingImagesCollection) x).__AddrefCallsCount++;

            // Stored in the IEnumerable map so later lookups for this address find it.
            IEnumerable.__RegisterManagedInstance(native, x);
            return (ITrainingImagesCollection) x;
        }

        /// <summary>
        /// Metadata name Element avoids a clash with the Item method, which would take the default
        /// indexer name Item. The setter forwards to PutElement.
        /// </summary>
        [global::System.Runtime.CompilerServices.IndexerName("Element")]
        public ITrainingImage this[int Index]
        {
            get
            {
                return GetElement(Index);
            }
            set
            {
                PutElement(Index, value);
            }
        }
        public IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }
        /// <summary>
        /// Each read calls GetCount; nothing is cached.
        /// </summary>
        public int Count
        {
            get
            {
                return GetCount();
            }
        }

        #region Virtual table interop

        #region Managed virtual tables and thunks

        private static unsafe void*[] __ManagedVTables;

        private static unsafe void*[] _Thunks;

        #endregion

        #endregion

        #region Equals and GetHashCode

        /// <summary>
        /// Equal when both are null or both wrap the same native address; ReferenceEquals avoids
        /// re-entering this operator.
        /// </summary>
        public static bool operator ==(ITrainingImagesCollection obj1, ITrainingImagesCollection obj2)
        {
            if (object.ReferenceEquals(obj1, null) && object.ReferenceEquals(obj2, null))
                return true;

            if (object.ReferenceEquals(obj1, null) != object.ReferenceEquals(obj2, null))
                return false;

            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(ITrainingImagesCollection obj1, ITrainingImagesCollection obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Foreign types become null through the as cast, and the overloaded != turns that into
        /// false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;

            var t = obj as ITrainingImagesCollection;
            return (t != (ITrainingImagesCollection) null) && (this == t);
        }

        /// <summary>
        /// Hashes the native address so the result agrees with ==.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }

        #endregion
    }
}
