/*
 * Wraps four native objects (author info, author list, document-information item and
 * document-information dictionary) as abstract managed classes whose public properties forward to
 * abstract Get and Put methods. Each class tracks managed wrappers per native pointer through a
 * map of weak references. __GetOrCreateInstance returns a still-alive wrapper for a known pointer,
 * or builds a concrete Internal wrapper, counts it and registers it. The two list-like classes
 * look up and register through the map reached via IEnumerable instead of keeping a map of their
 * own. Equality and hashing compare the wrapped native pointer, and every static delegate hook
 * here ignores its arguments and returns one fixed negative code.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Security;

namespace GarroNo
{
    public unsafe abstract partial class IAuthorInfo : IDisposable
    {
        /// <summary>
        /// Managed view of the native object's memory: the single pointer field vfptr_IUnknown at
        /// offset 0. Size = 8 fixes the struct to exactly one 64-bit pointer, so a native layout
        /// with more fields would need this struct changed to match.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// ctor and cctor are bound to exact exported symbol names in the GarroNo library with
            /// the Cdecl convention. The runtime resolves each one on its first call, so a renamed
            /// export fails at that call with EntryPointNotFoundException, not when the assembly
            /// loads. Both take the target memory as __instance and return a pointer, and cctor
            /// also takes a second pointer _0.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IAuthorInfo@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IAuthorInfo@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }
        /// <summary>
        /// The native pointer this wrapper stands for. Equality, hashing and
        /// __UnregisterManagedInstance all key on it, and only this class and derived classes in
        /// the same assembly can set it.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }
        private protected int __PointerAdjustment;
        private protected void*[] __OriginalVTables;

        private protected bool __ownsNativeInstance;

        /// <summary>
        /// Both factories build the concrete IAuthorInfoInternal over the same pointer and differ
        /// only in the last constructor flag: false here, true in __CreateInstanceFromHook.
        /// skipVTables is passed through unchanged. Neither factory registers its result in
        /// NativeToManagedMap, so a wrapper meant to be found again must come through
        /// __GetOrCreateInstance.
        /// </summary>
        internal static IAuthorInfo __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IAuthorInfoInternal((__Internal*) native.ToPointer(), skipVTables, false);
        }

        internal static IAuthorInfo __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IAuthorInfoInternal((__Internal*) native.ToPointer(), skipVTables, true);
        }

        /// <summary>
        /// Per-class table from native pointer to wrapper. Weak references let an unreferenced
        /// wrapper be collected while its entry stays behind, and lookups treat such a dead entry
        /// as absent and overwrite it. ConcurrentDictionary keeps single reads and writes
        /// consistent when wrappers are created on several threads.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IAuthorInfo>> NativeToManagedMap
            = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IAuthorInfo>>();
        
        /// <summary>
        /// Worked example: the first call with pointer p finds no entry, creates a wrapper, raises
        /// its count to 1 and registers it. A second ordinary call returns that same object with
        /// count 2. A call with calledFromHook true returns it with the count still 2. If the
        /// wrapper had been collected, the dead weak reference fails TryGetTarget, and a fresh
        /// wrapper with count 1 replaces the entry.
        /// </summary>
        internal static IAuthorInfo __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            // A zero pointer maps to a null wrapper and never creates an instance or a map entry.
            if (native == IntPtr.Zero)
                return null;

            var isWeakValid = NativeToManagedMap.TryGetValue(native, out var wr);
            // Both checks are needed because an entry can still exist after its target has been
            // collected. On reuse, only callers outside a hook raise the count.
            if (isWeakValid && wr.TryGetTarget(out var obj))
            {
                // we got still valid, or valid weak
                if (!calledFromHook)
                    obj.__AddrefCallsCount++;

                return obj;
            }

            IAuthorInfo managed;
            // The hook flag only chooses the factory. Unlike the reuse branch, a newly made
            // wrapper always gets its first count, whichever path created it.
            if(calledFromHook)
                managed = IAuthorInfo.__CreateInstanceFromHook(native);
            else
                managed = IAuthorInfo.__CreateInstanceNoHook(native);

            managed.__AddrefCallsCount++;

            // Registration comes after the count is set, so the map never hands out a wrapper that
            // has not had its count raised. The indexer store replaces any dead entry left for the
            // same pointer.
            __RegisterManagedInstance(native, managed);

            return managed;
        }

        /// <summary>
        /// Stores a fresh weak reference and overwrites any existing entry for native, whether its
        /// target is live or dead.
        /// </summary>
        internal static void __RegisterManagedInstance(IntPtr native, IAuthorInfo managed)
        {
            NativeToManagedMap[native] = new WeakReference<IAuthorInfo>(managed);
        }
        
        /// <summary>
        /// Removes the entry keyed by this wrapper's own __Instance. TryRemove returns false when
        /// there is no such entry, so a repeated call does nothing further.
        /// </summary>
        internal void __UnregisterManagedInstance(IntPtr native)
        {
            NativeToManagedMap.TryRemove(__Instance, out var _);
        }

        #region IUnknown

        /// <summary>
        /// Raised once when __GetOrCreateInstance creates the wrapper and once more for each later
        /// reuse outside a hook.
        /// </summary>
        protected volatile uint __AddrefCallsCount = 0;

        #endregion
        
        /// <summary>
        /// The finalizer runs Dispose(false) when the wrapper is collected without an explicit
        /// Dispose. Dispose() runs Dispose(true) and then suppresses finalization, so the release
        /// work does not run a second time from the finalizer.
        /// </summary>
        ~IAuthorInfo()
        {
            Dispose(disposing: false);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        
        /// <summary>
        /// Each property read or write calls the matching abstract method every time, with no
        /// caching, so values always come from the concrete implementation. For example, reading
        /// FirstName twice calls GetFirstName twice.
        /// </summary>
        public IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }

        public string FirstName
        {
            get
            {
                return GetFirstName();
            }

            set
            {
                PutFirstName(value);
            }
        }

        public string MiddleName
        {
            get
            {
                return GetMiddleName();
            }

            set
            {
                PutMiddleName(value);
            }
        }

        public string LastName
        {
            get
            {
                return GetLastName();
            }

            set
            {
                PutLastName(value);
            }
        }

        public string NickName
        {
            get
            {
                return GetNickName();
            }

            set
            {
                PutNickName(value);
            }
        }
        
        /// <summary>
        /// Each native method has a static delegate field paired with a static hook of matching
        /// signature. Every hook here ignores its arguments, leaves any result slot unchanged and
        /// returns the same code. The unchecked cast turns the uint literal, which is above
        /// int.MaxValue, into a negative int.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_charPtrPtr _GetFirstNameDelegateInstance;

        /// <summary>
        /// Result is passed by ref and never assigned, so the caller's string comes back exactly as
        /// it went in.
        /// </summary>
        private static int _GetFirstNameDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_charPtr _PutFirstNameDelegateInstance;

        private static int _PutFirstNameDelegateHook(global::System.IntPtr __instance, string Value)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_charPtrPtr _GetMiddleNameDelegateInstance;

        private static int _GetMiddleNameDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_charPtr _PutMiddleNameDelegateInstance;

        private static int _PutMiddleNameDelegateHook(global::System.IntPtr __instance, string Value)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_charPtrPtr _GetLastNameDelegateInstance;

        private static int _GetLastNameDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_charPtr _PutLastNameDelegateInstance;

        private static int _PutLastNameDelegateHook(global::System.IntPtr __instance, string Value)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_charPtrPtr _GetNickNameDelegateInstance;

        private static int _GetNickNameDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_charPtr _PutNickNameDelegateInstance;

        private static int _PutNickNameDelegateHook(global::System.IntPtr __instance, string Value)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_shortPtr _IsValidDelegateInstance;

        /// <summary>
        /// Unlike the string getters, this result slot is a raw short pointer, and the hook never
        /// writes through it.
        /// </summary>
        private static int _IsValidDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _CopyFromDelegateInstance;

        private static int _CopyFromDelegateHook(global::System.IntPtr __instance, global::System.IntPtr From)
        {
            return unchecked((int) 0x80004001);
        }

        /// <summary>
        /// Static arrays, shared by every instance of the class rather than held per wrapper.
        /// </summary>
        private static unsafe void*[] __ManagedVTables;
        private static unsafe void*[] _Thunks;

        /// <summary>
        /// These abstract methods are the contract each concrete wrapper must implement. The
        /// properties above are thin forwarders onto them, and IsValid and CopyFrom have no
        /// property form.
        /// </summary>
        public abstract IEngine GetApplication();

        public abstract string GetFirstName();

        public abstract void PutFirstName(string Value);

        public abstract string GetMiddleName();

        public abstract void PutMiddleName(string Value);

        public abstract string GetLastName();

        public abstract void PutLastName(string Value);

        public abstract string GetNickName();

        public abstract void PutNickName(string Value);

        public abstract bool IsValid();

        public abstract void CopyFrom(IAuthorInfo From);
        /// <summary>
        /// Two nulls are equal and exactly one null is unequal. Otherwise two wrappers are equal
        /// when they wrap the same native pointer, even if they are different managed objects:
        /// wrappers a and b built over pointer p give a == b true while ReferenceEquals(a, b) is
        /// false.
        /// </summary>
        public static bool operator ==(IAuthorInfo obj1, IAuthorInfo obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
            {
                return true;
            }
            else if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
            {
                return false;
            }
            return (obj1.__Instance == obj2.__Instance);
        }

        public static bool operator !=(IAuthorInfo obj1, IAuthorInfo obj2)
        {
            // Defined as the negation of ==, so the two operators cannot disagree.
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            // Null, and any object that is not an IAuthorInfo, give false. Otherwise the pointer
            // comparison in == decides.
            if (obj == null)
            {
                return false;
            }
            var inst = obj as IAuthorInfo;
            return inst != null && inst == this;
        }

        public override int GetHashCode()
        {
            // Hashes the native pointer to match Equals, so wrappers that compare equal produce
            // the same hash.
            return __Instance.GetHashCode();
        }
    }

    public unsafe abstract partial class IAuthorsList : IEnumerable, IDisposable
    {
        #region IUnknown

        /// <summary>
        /// Same one-pointer layout and constructor bindings as the author-info struct, bound to
        /// this class's own exported symbols.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [System.Runtime.InteropServices.FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            [System.Security.SuppressUnmanagedCodeSecurity]
            [System.Runtime.InteropServices.DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IAuthorsList@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [System.Security.SuppressUnmanagedCodeSecurity]
            [System.Runtime.InteropServices.DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IAuthorsList@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// Builds the concrete IAuthorsListInternal. The hook variant differs only in the last
        /// flag, and neither variant registers the wrapper.
        /// </summary>
        internal static IAuthorsList __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IAuthorsListInternal((__Internal*) native.ToPointer(), skipVTables, false);
        }

        internal static IAuthorsList __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IAuthorsListInternal((__Internal*) native.ToPointer(), skipVTables, true);
        }

        /// <summary>
        /// Unlike the author-info lookup, this one goes through the map reached via IEnumerable,
        /// which is shared by classes derived from it. An entry there can therefore hold a live
        /// wrapper of another type. The is IAuthorsList test treats that case like a dead entry: a
        /// new list wrapper is built, counted and passed to IEnumerable.__RegisterManagedInstance
        /// for the same pointer.
        /// </summary>
        internal static IAuthorsList __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;

            var isWeakValid = IEnumerable.NativeToManagedMap.TryGetValue(native, out var wr);
            if (isWeakValid && wr.TryGetTarget(out var obj) && obj is IAuthorsList inst)
            {
                // we got still valid, or valid weak
                if (!calledFromHook)
                    inst.__AddrefCallsCount++;

                return inst;
            }

            // obj, declared by the out variable in the failed lookup, is reassigned to the new
            // wrapper and cast back to IAuthorsList for the count and the return.
            if(calledFromHook)
                obj = IAuthorsList.__CreateInstanceFromHook(native);
            else
                obj = IAuthorsList.__CreateInstanceNoHook(native);

            ((IAuthorsList) obj).__AddrefCallsCount++;

            IEnumerable.__RegisterManagedInstance(native, obj);

            return (IAuthorsList) obj;
        }

        #endregion
        
        /// <summary>
        /// IndexerName renames the indexer's underlying property to Element, because the default
        /// name Item would collide with the Item(int) method declared below. The getter forwards to
        /// GetElement, not to Item.
        /// </summary>
        [global::System.Runtime.CompilerServices.IndexerName("Element")]
        public IAuthorInfo this[int Index]
        {
            get
            {
                return GetElement(Index);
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
        /// Count calls GetCount on every read, so a loop that tests i &lt; Count calls into the
        /// implementation on each iteration.
        /// </summary>
        public int Count
        {
            get
            {
                return GetCount();
            }
        }

        /// <summary>
        /// The list hooks follow the same pattern as the others. Methods that return an object take
        /// an IntPtr Result slot, the count hook takes an int pointer, and GetElement and Item
        /// share one delegate type.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetEnumeratorDelegateInstance;

        private static int _GetEnumeratorDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_int_IntPtr _GetElementDelegateInstance;

        private static int _GetElementDelegateHook(global::System.IntPtr __instance, int Index, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetCountDelegateInstance;

        private static unsafe int _GetCountDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_int_IntPtr _ItemDelegateInstance;

        private static int _ItemDelegateHook(global::System.IntPtr __instance, int Index, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        /// <summary>
        /// DeleteAt passes only an index and DeleteAll only the instance pointer, so their delegate
        /// types carry no result slot.
        /// </summary>
        private static Delegates.Func_int_IntPtr_int _DeleteAtDelegateInstance;

        private static int _DeleteAtDelegateHook(global::System.IntPtr __instance, int Index)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr _DeleteAllDelegateInstance;

        private static int _DeleteAllDelegateHook(global::System.IntPtr __instance)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _AddNewDelegateInstance;

        private static int _AddNewDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static unsafe void*[] __ManagedVTables;
        private static unsafe void*[] _Thunks;

        /// <summary>
        /// GetElement backs the indexer, while Item is a separate abstract method with the same
        /// signature; a concrete wrapper implements both.
        /// </summary>
        public abstract IAuthorInfo GetElement(int Index);

        public abstract IEngine GetApplication();

        public abstract int GetCount();

        public abstract IAuthorInfo Item(int Index);

        public abstract void DeleteAt(int Index);

        public abstract void DeleteAll();

        public abstract IAuthorInfo AddNew();
        /// <summary>
        /// Same null handling and native-pointer comparison as the author-info operator ==.
        /// </summary>
        public static bool operator ==(IAuthorsList obj1, IAuthorsList obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
            {
                return true;
            }
            else if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
            {
                return false;
            }
            return (obj1.__Instance == obj2.__Instance);
        }

        public static bool operator !=(IAuthorsList obj1, IAuthorsList obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            var inst = obj as IAuthorsList;
            return inst != null && inst == this;
        }

        /// <summary>
        /// Pointer-based hash, consistent with Equals and ==.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }

    public unsafe abstract partial class IDocumentInformationDictionaryItem : IDisposable
    {
        /// <summary>
        /// Same one-pointer layout as the other wrapper structs, with constructor bindings to this
        /// class's own exported symbols.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IDocumentInformationDictionaryItem@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IDocumentInformationDictionaryItem@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }
        internal global::System.IntPtr __Instance { get; private protected set; }
        private protected int __PointerAdjustment;
        private protected void*[] __OriginalVTables;

        private protected bool __ownsNativeInstance;

        internal static IDocumentInformationDictionaryItem __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IDocumentInformationDictionaryItemInternal((__Internal*) native.ToPointer(), skipVTables, false);
        }

        internal static IDocumentInformationDictionaryItem __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IDocumentInformationDictionaryItemInternal((__Internal*) native.ToPointer(), skipVTables, true);
        }

        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IDocumentInformationDictionaryItem>> NativeToManagedMap
            = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IDocumentInformationDictionaryItem>>();
        
        /// <summary>
        /// Same lookup as for author info, against this class's own map. A live entry is reused,
        /// with the count raised only for callers outside a hook. A missing or dead entry is
        /// replaced by a new wrapper with count 1.
        /// </summary>
        internal static IDocumentInformationDictionaryItem __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;

            var isWeakValid = NativeToManagedMap.TryGetValue(native, out var wr);
            if (isWeakValid && wr.TryGetTarget(out var obj))
            {
                // we got still valid, or valid weak
                if (!calledFromHook)
                    obj.__AddrefCallsCount++;

                return obj;
            }

            IDocumentInformationDictionaryItem managed;
            if(calledFromHook)
                managed = IDocumentInformationDictionaryItem.__CreateInstanceFromHook(native);
            else
                managed = IDocumentInformationDictionaryItem.__CreateInstanceNoHook(native);

            managed.__AddrefCallsCount++;

            __RegisterManagedInstance(native, managed);

            return managed;
        }

        internal static void __RegisterManagedInstance(IntPtr native, IDocumentInformationDictionaryItem managed)
        {
            NativeToManagedMap[native] = new WeakReference<IDocumentInformationDictionaryItem>(managed);
        }
        
        /// <summary>
        /// Removes only the entry under this wrapper's __Instance, and does nothing when the entry
        /// is absent.
        /// </summary>
        internal void __UnregisterManagedInstance(IntPtr native)
        {
            NativeToManagedMap.TryRemove(__Instance, out var _);
        }

        #region IUnknown

        protected volatile uint __AddrefCallsCount = 0;

        #endregion
        
        /// <summary>
        /// Same finalizer and Dispose pairing as author info: Dispose(false) from the collector,
        /// Dispose(true) plus SuppressFinalize from an explicit call.
        /// </summary>
        ~IDocumentInformationDictionaryItem()
        {
            Dispose(disposing: false);
        }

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
        /// Name and Value read and write through their abstract methods on every access; nothing is
        /// stored in the wrapper.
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

        public string Value
        {
            get
            {
                return GetValue();
            }

            set
            {
                PutValue(value);
            }
        }
        
        /// <summary>
        /// Stub hooks as in the other classes: each returns the same negative code and leaves the
        /// result argument untouched.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_charPtrPtr _GetNameDelegateInstance;

        private static int _GetNameDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_charPtr _PutNameDelegateInstance;

        private static int _PutNameDelegateHook(global::System.IntPtr __instance, string Value)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_charPtrPtr _GetValueDelegateInstance;

        private static int _GetValueDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_charPtr _PutValueDelegateInstance;

        private static int _PutValueDelegateHook(global::System.IntPtr __instance, string Value)
        {
            return unchecked((int) 0x80004001);
        }

        private static unsafe void*[] __ManagedVTables;
        private static unsafe void*[] _Thunks;

        public abstract IEngine GetApplication();

        public abstract string GetName();

        public abstract void PutName(string Value);

        public abstract string GetValue();

        public abstract void PutValue(string Value);
        /// <summary>
        /// Wrappers are equal exactly when both are null or both wrap the same native pointer.
        /// </summary>
        public static bool operator ==(IDocumentInformationDictionaryItem obj1, IDocumentInformationDictionaryItem obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
            {
                return true;
            }
            else if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
            {
                return false;
            }
            return (obj1.__Instance == obj2.__Instance);
        }

        public static bool operator !=(IDocumentInformationDictionaryItem obj1, IDocumentInformationDictionaryItem obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            var inst = obj as IDocumentInformationDictionaryItem;
            return inst != null && inst == this;
        }

        public override int GetHashCode()
        {
            // Hashing the pointer keeps wrappers that compare equal under the same hash.
            return __Instance.GetHashCode();
        }
    }

    public unsafe abstract partial class IDocumentInformationDictionary : IEnumerable, IDisposable
    {
        #region IUnknown

        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [System.Runtime.InteropServices.FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            [System.Security.SuppressUnmanagedCodeSecurity]
            [System.Runtime.InteropServices.DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IDocumentInformationDictionary@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [System.Security.SuppressUnmanagedCodeSecurity]
            [System.Runtime.InteropServices.DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IDocumentInformationDictionary@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        internal static IDocumentInformationDictionary __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IDocumentInformationDictionaryInternal((__Internal*) native.ToPointer(), skipVTables, false);
        }

        internal static IDocumentInformationDictionary __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IDocumentInformationDictionaryInternal((__Internal*) native.ToPointer(), skipVTables, true);
        }

        /// <summary>
        /// Uses the IEnumerable map, like the author list. A live entry of another type fails the
        /// is IDocumentInformationDictionary test, and a new dictionary wrapper is made, counted
        /// and registered for that pointer.
        /// </summary>
        internal static IDocumentInformationDictionary __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;

            var isWeakValid = IEnumerable.NativeToManagedMap.TryGetValue(native, out var wr);
            if (isWeakValid && wr.TryGetTarget(out var obj) && obj is IDocumentInformationDictionary inst)
            {
                // we got still valid, or valid weak
                if (!calledFromHook)
                    inst.__AddrefCallsCount++;

                return inst;
            }

            if(calledFromHook)
                obj = IDocumentInformationDictionary.__CreateInstanceFromHook(native);
            else
                obj = IDocumentInformationDictionary.__CreateInstanceNoHook(native);

            ((IDocumentInformationDictionary) obj).__AddrefCallsCount++;

            IEnumerable.__RegisterManagedInstance(native, obj);

            return (IDocumentInformationDictionary) obj;
        }

        #endregion

        public IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }

        /// <summary>
        /// Count calls GetCount on each read instead of caching the size.
        /// </summary>
        public int Count
        {
            get
            {
                return GetCount();
            }
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetEnumeratorDelegateInstance;

        private static int _GetEnumeratorDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        /// <summary>
        /// The name-keyed hooks take the key string before the result or the new value, matching
        /// the parameter order of get_Value and set_Value.
        /// </summary>
        private static Delegates.Func_int_IntPtr_charPtr_charPtrPtr _GetValueDelegateInstance;

        private static int _GetValueDelegateHook(global::System.IntPtr __instance, string Name, ref string Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_charPtr_charPtr _PutValueDelegateInstance;

        private static int _PutValueDelegateHook(global::System.IntPtr __instance, string Name, string Value)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetCountDelegateInstance;

        private static unsafe int _GetCountDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_int_IntPtr _ItemDelegateInstance;

        private static int _ItemDelegateHook(global::System.IntPtr __instance, int Index, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_int _DeleteAtDelegateInstance;

        private static int _DeleteAtDelegateHook(global::System.IntPtr __instance, int Index)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr _DeleteAllDelegateInstance;

        private static int _DeleteAllDelegateHook(global::System.IntPtr __instance)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _AddNewDelegateInstance;

        private static int _AddNewDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static unsafe void*[] __ManagedVTables;
        private static unsafe void*[] _Thunks;

        /// <summary>
        /// get_Value and set_Value read and store a value by name, while Item, DeleteAt and AddNew
        /// work by position or append.
        /// </summary>
        public abstract string get_Value(string Name);

        public abstract void set_Value(string Name, string Value);

        public abstract IEngine GetApplication();

        public abstract int GetCount();

        public abstract IDocumentInformationDictionaryItem Item(int Index);

        public abstract void DeleteAt(int Index);

        public abstract void DeleteAll();

        public abstract IDocumentInformationDictionaryItem AddNew();
        /// <summary>
        /// Two nulls are equal, one null is unequal, and otherwise the wrapped native pointers
        /// decide.
        /// </summary>
        public static bool operator ==(IDocumentInformationDictionary obj1, IDocumentInformationDictionary obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
            {
                return true;
            }
            else if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
            {
                return false;
            }
            return (obj1.__Instance == obj2.__Instance);
        }

        public static bool operator !=(IDocumentInformationDictionary obj1, IDocumentInformationDictionary obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            var inst = obj as IDocumentInformationDictionary;
            return inst != null && inst == this;
        }

        /// <summary>
        /// Pointer-based hash, so it agrees with Equals for wrappers over the same native object.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }

}
