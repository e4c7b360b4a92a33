/*
 * Wraps a native word dictionary in an abstract class covering its name, word count, adding and
 * deleting words with weights, enumeration through IEnumDictionaryWords, and an Edit call, each
 * implemented by IDictionaryInternal. A static weak-reference map links native pointers to
 * wrappers. __GetOrCreateInstance reuses a live wrapper or creates and registers one, and raises
 * __AddrefCallsCount on every non-hook hand-out. Every hook returns one fixed code, and wrappers
 * compare and hash by native pointer.
 */
namespace GarroNo
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    public unsafe abstract partial class IDictionary : IDisposable
    {
        #region Virtual table and registration

        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal partial struct __Internal
        {
            /// <summary>
            /// A single pointer-sized field at offset 0 fills the declared 8 bytes.
            /// </summary>
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;


            /// <summary>
            /// Bound by exact export name in the GarroNo library with Cdecl; a mismatch shows up
            /// only on first call.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                       EntryPoint="??0IDictionary@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                       EntryPoint="??0IDictionary@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// Only derived classes in this assembly can touch these fields.
        /// </summary>
        private protected int __PointerAdjustment;
        private protected bool __ownsNativeInstance;

        /// <summary>
        /// A per-class concurrent map whose weak references let unused wrappers be collected; a
        /// dead entry stays until it is overwritten or removed.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IDictionary>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IDictionary>>();

        /// <summary>
        /// Per instance, whereas the __ManagedVTables and _Thunks arrays below are static.
        /// </summary>
        private protected unsafe void*[] __OriginalVTables;

        /// <summary>
        /// The key for the map and the basis of ==, Equals and GetHashCode.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }

        /// <summary>
        /// Builds an IDictionaryInternal and does no registration; __GetOrCreateInstance does that
        /// afterwards.
        /// </summary>
        internal static IDictionary __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IDictionaryInternal((void*) native, skipVTables, callFromHook: false);
        }

        /// <summary>
        /// Differs from __CreateInstanceNoHook only by passing callFromHook: true.
        /// </summary>
        internal static IDictionary __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IDictionaryInternal((void*) native, skipVTables, callFromHook: true);
        }

        /// <summary>
        /// For example, a wrapper created by a plain call starts at count 1. Two more plain calls
        /// with the same pointer raise it to 3. A hook call in between returns the same wrapper and
        /// leaves the count unchanged.
        /// </summary>
        internal static IDictionary __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            // A zero pointer never creates or registers a wrapper.
            if (native == System.IntPtr.Zero)
                return null;

            WeakReference<IDictionary> weakManaged;
            IDictionary managed;
            // A collected target counts as a miss, so the code below builds a replacement.
            if (NativeToManagedMap.TryGetValue(native, out weakManaged) && 
                weakManaged.TryGetTarget(out managed))
            {
                if (!calledFromHook)
                    managed.__AddrefCallsCount++;
                return managed;
            }
            if (calledFromHook)
                managed = __CreateInstanceFromHook(native);
            else
                managed = __CreateInstanceNoHook(native);
            // The new wrapper is counted once, then stored under native, replacing any earlier
            // entry.
            managed.__AddrefCallsCount++;
            __RegisterManagedInstance(native, managed);
            return managed;
        }

        internal static void __RegisterManagedInstance(IntPtr native, IDictionary managed)
        {
            // Adds or overwrites; the weak reference does not keep the dictionary wrapper alive.
            NativeToManagedMap[native] = new WeakReference<IDictionary>(managed);
        }

        /// <summary>
        /// Removes the entry for __Instance; a missing key is simply ignored.
        /// </summary>
        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            WeakReference<IDictionary> weakManaged;
            NativeToManagedMap.TryRemove(__Instance, out weakManaged);
        }

        #endregion

        /// <summary>
        /// volatile, so all threads see the latest value written by __GetOrCreateInstance.
        /// </summary>
        protected volatile uint __AddrefCallsCount;

        public abstract IEngine GetApplication();
        public abstract string GetName();
        public abstract void PutName(string Value);
        /// <summary>
        /// Weight defaults to 100 when the caller omits it.
        /// </summary>
        public abstract void AddWord(string Word, int Weight = 100);
        /// <summary>
        /// Weights defaults to null, so AddWords can be called with words alone.
        /// </summary>
        public abstract void AddWords(IStringsCollection Words, IIntsCollection Weights = default(IIntsCollection));
        public abstract void DeleteWord(string Word);
        public abstract void DeleteWords(IStringsCollection Words);
        public abstract void DeleteAllWords();
        public abstract int GetWordsCount();
        /// <summary>
        /// Returns a separate IEnumDictionaryWords wrapper, walked with its Reset and Next.
        /// </summary>
        public abstract IEnumDictionaryWords EnumWords();
        public abstract void Edit();
        /// <summary>
        /// Runs Dispose(bool) with false only when Dispose() was never called, because Dispose()
        /// suppresses finalization.
        /// </summary>
        ~IDictionary()
        {
            Dispose(disposing: false);
        }
        
        /// <summary>
        /// Cleans up with disposing: true and then removes this object from the finalization queue.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        
        public IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }
        
        /// <summary>
        /// Reads and writes go to GetName and PutName on every access.
        /// </summary>
        public string Name
        {
            get
            {
                return GetName();
            }
            
            set
            {
                PutName(value);
            }
        }
        
        /// <summary>
        /// Read-only; counted afresh by GetWordsCount each time.
        /// </summary>
        public int WordsCount
        {
            get
            {
                return GetWordsCount();
            }
        }

        #region Delegate instances

        /// <summary>
        /// Every hook below ignores __instance and its arguments, leaves any Result untouched, and
        /// returns the same fixed negative code.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        private static int _GetApplicationDelegateHook(System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_charPtrPtr _GetNameDelegateInstance;
        private static int _GetNameDelegateHook(System.IntPtr __instance, ref global::System.String Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_charPtr _PutNameDelegateInstance;
        private static int _PutNameDelegateHook(System.IntPtr __instance, global::System.String Value)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr _EditDelegateInstance;
        private static int _EditDelegateHook(System.IntPtr __instance)
        {
            return -2147467263;
        }

        /// <summary>
        /// The word comes in as a string and the weight as an int; the hook itself applies no
        /// default.
        /// </summary>
        private static Delegates.Func_int_IntPtr_charPtr_int _AddWordDelegateInstance;
        private static int _AddWordDelegateHook(System.IntPtr __instance, global::System.String Word, int Weight)
        {
            return -2147467263;
        }

        /// <summary>
        /// Words and Weights arrive as raw native pointers instead of collection wrappers.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr_IntPtr _AddWordsDelegateInstance;
        private static int _AddWordsDelegateHook(System.IntPtr __instance, global::System.IntPtr Words, global::System.IntPtr Weights)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_charPtr _DeleteWordDelegateInstance;
        private static int _DeleteWordDelegateHook(System.IntPtr __instance, global::System.String Word)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _DeleteWordsDelegateInstance;
        private static int _DeleteWordsDelegateHook(System.IntPtr __instance, global::System.IntPtr Words)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr _DeleteAllWordsDelegateInstance;
        private static int _DeleteAllWordsDelegateHook(System.IntPtr __instance)
        {
            return -2147467263;
        }

        /// <summary>
        /// The word count is returned through an int pointer.
        /// </summary>
        private static Delegates.Func_int_IntPtr_intPtr _GetWordsCountDelegateInstance;
        private static int _GetWordsCountDelegateHook(System.IntPtr __instance, int* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _EnumWordsDelegateInstance;
        private static int _EnumWordsDelegateHook(System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        #endregion
        
        #region Virtual table setup

        /// <summary>
        /// Shared by every IDictionary wrapper because the fields are static.
        /// </summary>
        private static unsafe void*[] __ManagedVTables;
        private static unsafe void*[] _Thunks;

        #endregion

        /// <summary>
        /// Two nulls are equal, and one null is not; otherwise equality is decided by native
        /// pointer.
        /// </summary>
        public static bool operator ==(IDictionary obj1, IDictionary obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
                return true;

            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
                return false;

            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(IDictionary obj1, IDictionary obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// A null or a non-IDictionary object gives false instead of an exception.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
                return false;

            IDictionary item = obj as IDictionary;
            return !ReferenceEquals(item, null) && item == this;
        }

        /// <summary>
        /// Hash of the native pointer, consistent with ==.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }
}
