/*
 * Wraps native objects in abstract managed classes, each native object starting with a vtable
 * pointer. Each class keeps a static map from native address to a weak reference.
 * __GetOrCreateInstance uses that map so one address normally yields one live wrapper, and it
 * counts hand-outs in __AddrefCallsCount. Public properties and indexers forward to abstract
 * getters declared in Std.CSharpVirtuals.cs. Equality and hashing compare the wrapped native
 * address, not the managed reference. Each static *DelegateHook method takes a native instance
 * pointer and returns a fixed int.
 */
namespace GarroNo
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    public unsafe abstract partial class ITrainingData : IDisposable
    {
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal partial struct __Internal
        {
            /// <summary>
            /// The struct's single field sits at offset 0 and holds the native vtable pointer; it
            /// fills the whole declared 8-byte size.
            /// </summary>
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Binds a native entry point exported from the GarroNo library under this symbol with
            /// the Cdecl convention. It receives the address of the storage to initialise and
            /// returns a pointer.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ITrainingData@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// A second entry point with the same convention; besides the target address it also
            /// receives a pointer _0 to another object.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ITrainingData@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }
    }
}

namespace GarroNo
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Concurrent;
    using System.Runtime.InteropServices;

    public unsafe abstract partial class ITrainingData : IDisposable
    {
        /// <summary>
        /// Shared by all threads and all ITrainingData wrappers, keyed by native address. Values
        /// are weak, so the map alone never keeps a wrapper alive. When a target has been
        /// collected, its entry stays dead until __GetOrCreateInstance overwrites it with a new
        /// wrapper.
        /// </summary>
        internal static readonly ConcurrentDictionary<IntPtr, WeakReference<ITrainingData>> NativeToManagedMap = new ConcurrentDictionary<IntPtr, WeakReference<ITrainingData>>();


        /// <summary>
        /// This is the native address the wrapper stands for, and equality, hashing and map removal
        /// all key on it. Only this class and derived classes in the same assembly can set it.
        /// </summary>
        internal IntPtr __Instance { get; private protected set; }


        /// <summary>
        /// Builds a new ITrainingDataInternal over the address without reading or writing
        /// NativeToManagedMap. The final false argument is the only difference from
        /// __CreateInstanceFromHook.
        /// </summary>
        internal static ITrainingData __CreateInstanceNoHook(IntPtr native, bool skipVTables = false)
        {
            return new ITrainingDataInternal(native.ToPointer(), skipVTables, false);
        }

        /// <summary>
        /// Same as __CreateInstanceNoHook but passes true as the last constructor argument;
        /// __GetOrCreateInstance picks it when calledFromHook is set.
        /// </summary>
        internal static ITrainingData __CreateInstanceFromHook(IntPtr native, bool skipVTables = false)
        {
            return new ITrainingDataInternal(native.ToPointer(), skipVTables, true);
        }
        
        /// <summary>
        /// Returns the wrapper for a native address, reusing a live one from the map or creating
        /// and registering a new one. Example: the first ordinary call for address A creates W with
        /// count 1. A second ordinary call returns the same W with count 2. A call with
        /// calledFromHook true returns W and leaves the count at 2.
        /// </summary>
        internal static ITrainingData __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            // A zero address maps to a null wrapper, never to an object whose __Instance is zero.
            if (native == IntPtr.Zero)
                return null;
            // Reuse needs both checks to pass: the key must exist and its weak target must still
            // be alive.
            if (NativeToManagedMap.TryGetValue(native, out var __result0) && __result0.TryGetTarget(out var __target0))
            {
                // Only non-hook callers raise the count of a reused wrapper; hook callers get it
                // unchanged.
                if (!calledFromHook)
                    __target0.__AddrefCallsCount++;
                return __target0;
            }
            ITrainingData __result;
            // The hook flag only chooses which factory builds the new wrapper; the rest of the
            // path is the same.
            if (calledFromHook)
                __result = ITrainingData.__CreateInstanceFromHook(native);
            else
                __result = ITrainingData.__CreateInstanceNoHook(native);
            // A newly created wrapper always starts at one, even on the hook path, unlike the
            // reuse branch above.
            __result.__AddrefCallsCount++;
            // Registration happens after the count is set, and the indexer write replaces any dead
            // entry left for this address.
            __RegisterManagedInstance(native, __result);
            return __result;
        }
        
        internal static void __RegisterManagedInstance(IntPtr native, ITrainingData managed)
        {
            // Writes through the indexer, so a second registration for the same address replaces
            // the first rather than failing.
            NativeToManagedMap[native] = new WeakReference<ITrainingData>(managed);
        }

        internal void __UnregisterManagedInstance(IntPtr native)
        {
            // Removes the entry keyed by this wrapper's own __Instance; a later lookup of that
            // address then builds a new wrapper.
            NativeToManagedMap.TryRemove(__Instance, out _);
        }

        /// <summary>
        /// In the code here, __GetOrCreateInstance sets this to one when it creates a wrapper and
        /// adds one for each later non-hook reuse.
        /// </summary>
        protected volatile uint __AddrefCallsCount = 0;

        /// <summary>
        /// Runs only if Dispose() was never called, because Dispose() suppresses finalisation;
        /// false tells the overload it runs from the finaliser.
        /// </summary>
        ~ITrainingData()
        {
            Dispose(disposing: false);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            // Suppressing finalisation after explicit disposal keeps the GC from running
            // Dispose(bool) a second time through the finaliser.
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Each read calls the abstract GetCategories, so nothing is cached here and every access
        /// returns whatever the derived class produces.
        /// </summary>
        public ICategories Categories
        {
            get
            {
                return GetCategories();
            }
        }
    }

    public unsafe partial class ITrainingData
    {
        /// <summary>
        /// Has the (instance pointer, result pointer) to int shape of
        /// _GetCategoriesDelegateInstance. It ignores both arguments and returns the same constant;
        /// unchecked is needed because the uint literal exceeds int.MaxValue.
        /// </summary>
        private static int _GetCategoriesDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001u);
        }
        /// <summary>
        /// Ignores both the instance and the path and returns the same constant as the other hooks.
        /// </summary>
        private static int _SaveToFileDelegateHook(global::System.IntPtr __instance, string Path)
        {
            return unchecked((int)0x80004001u);
        }
        private static int _LoadFromFileDelegateHook(global::System.IntPtr __instance, string Path)
        {
            return unchecked((int)0x80004001u);
        }

        /// <summary>
        /// Two wrappers are equal when both are null or both wrap the same native address, so
        /// distinct wrapper objects over one address compare equal.
        /// </summary>
        public static bool operator==(ITrainingData obj1, ITrainingData obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
            {
                return true;
            }
            // If exactly one side is null they are unequal; this check also keeps the final
            // comparison from dereferencing null.
            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
            {
                return false;
            }
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(ITrainingData obj1, ITrainingData obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// A non-null object of another type fails the as-cast and gives false; otherwise the
        /// result comes from operator==, so it agrees with address equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return false;
            }

            var __obj = obj as ITrainingData;
            var __objNotNull = !ReferenceEquals(__obj, null);

            return __objNotNull && __obj == this;
        }

        /// <summary>
        /// Hashes the native address so that wrappers equal under operator== share a hash code,
        /// which keeps dictionary and set lookups consistent with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return ((IntPtr) __Instance).GetHashCode();
        }
    }
}

namespace GarroNo
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    public unsafe abstract partial class IConfusionMatrix : IDisposable
    {
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal partial struct __Internal
        {
            /// <summary>
            /// The same 8-byte single-pointer layout as ITrainingData.__Internal, here for
            /// IConfusionMatrix objects.
            /// </summary>
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IConfusionMatrix@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IConfusionMatrix@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }
    }
}

namespace GarroNo
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Concurrent;
    using System.Runtime.InteropServices;

    public unsafe abstract partial class IConfusionMatrix : IDisposable
    {
        /// <summary>
        /// This map is separate from the ITrainingData one because static fields belong to each
        /// generic instantiation and class, so addresses are tracked per wrapper type.
        /// </summary>
        internal static readonly ConcurrentDictionary<IntPtr, WeakReference<IConfusionMatrix>> NativeToManagedMap = new ConcurrentDictionary<IntPtr, WeakReference<IConfusionMatrix>>();


        internal IntPtr __Instance { get; private protected set; }


        internal static IConfusionMatrix __CreateInstanceNoHook(IntPtr native, bool skipVTables = false)
        {
            return new IConfusionMatrixInternal(native.ToPointer(), skipVTables, false);
        }

        internal static IConfusionMatrix __CreateInstanceFromHook(IntPtr native, bool skipVTables = false)
        {
            return new IConfusionMatrixInternal(native.ToPointer(), skipVTables, true);
        }
        
        /// <summary>
        /// Follows the same lookup, counting and registration steps as
        /// ITrainingData.__GetOrCreateInstance, but builds IConfusionMatrixInternal objects.
        /// </summary>
        internal static IConfusionMatrix __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;
            if (NativeToManagedMap.TryGetValue(native, out var __result0) && __result0.TryGetTarget(out var __target0))
            {
                if (!calledFromHook)
                    __target0.__AddrefCallsCount++;
                return __target0;
            }
            IConfusionMatrix __result;
            if (calledFromHook)
                __result = IConfusionMatrix.__CreateInstanceFromHook(native);
            else
                __result = IConfusionMatrix.__CreateInstanceNoHook(native);
            // A fresh wrapper starts at one hand-out regardless of calledFromHook.
            __result.__AddrefCallsCount++;
            __RegisterManagedInstance(native, __result);
            return __result;
        }
        
        internal static void __RegisterManagedInstance(IntPtr native, IConfusionMatrix managed)
        {
            NativeToManagedMap[native] = new WeakReference<IConfusionMatrix>(managed);
        }

        internal void __UnregisterManagedInstance(IntPtr native)
        {
            // Removal keys on __Instance, so the entry for this wrapper's own address is the one
            // dropped.
            NativeToManagedMap.TryRemove(__Instance, out _);
        }

        protected volatile uint __AddrefCallsCount = 0;

        ~IConfusionMatrix()
        {
            Dispose(disposing: false);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Every read calls GetAxisLabels afresh; the returned collection is not stored on this
        /// wrapper.
        /// </summary>
        public IStringsCollection AxisLabels
        {
            get
            {
                return GetAxisLabels();
            }
        }
        /// <summary>
        /// Not cached: each read of Size calls GetSize again.
        /// </summary>
        public int Size
        {
            get
            {
                return GetSize();
            }
        }
        /// <summary>
        /// IndexerName exposes this indexer as Element to languages that call it by name. Reads go
        /// straight to GetElement with no range check here, so out-of-range rows or columns are
        /// handled only by the derived class.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("Element")]
        public int this[int RowNumber, int ColumnNumber]
        {
            get
            {
                   return GetElement(RowNumber, ColumnNumber);
            }
        }
    }

    public unsafe partial class IConfusionMatrix
    {
        private static int _GetAxisLabelsDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001u);
        }
        /// <summary>
        /// Returns the shared constant without writing through the int pointer, so the caller's
        /// result slot keeps whatever it held.
        /// </summary>
        private static int _GetSizeDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001u);
        }
        /// <summary>
        /// Ignores row, column and result pointer alike and returns the shared constant.
        /// </summary>
        private static int _GetElementDelegateHook(global::System.IntPtr __instance, int RowNumber, int ColumnNumber, int* Result)
        {
            return unchecked((int)0x80004001u);
        }

        public static bool operator==(IConfusionMatrix obj1, IConfusionMatrix obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
            {
                return true;
            }
            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
            {
                return false;
            }
            // Both sides are non-null here, so the result depends only on whether the native
            // addresses match.
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(IConfusionMatrix obj1, IConfusionMatrix obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return false;
            }

            var __obj = obj as IConfusionMatrix;
            var __objNotNull = !ReferenceEquals(__obj, null);

            return __objNotNull && __obj == this;
        }

        public override int GetHashCode()
        {
            // Keeps the hash tied to the native address, matching the address-based operator==.
            return ((IntPtr) __Instance).GetHashCode();
        }
    }
}

namespace GarroNo
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    public unsafe abstract partial class IValidationResult : IDisposable
    {
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal partial struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IValidationResult@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IValidationResult@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }
    }
}

namespace GarroNo
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Concurrent;
    using System.Runtime.InteropServices;

    public unsafe abstract partial class IValidationResult : IDisposable
    {
        /// <summary>
        /// This is the per-type map of native addresses to weak IValidationResult wrappers.
        /// </summary>
        internal static readonly ConcurrentDictionary<IntPtr, WeakReference<IValidationResult>> NativeToManagedMap = new ConcurrentDictionary<IntPtr, WeakReference<IValidationResult>>();


        internal IntPtr __Instance { get; private protected set; }


        internal static IValidationResult __CreateInstanceNoHook(IntPtr native, bool skipVTables = false)
        {
            return new IValidationResultInternal(native.ToPointer(), skipVTables, false);
        }

        internal static IValidationResult __CreateInstanceFromHook(IntPtr native, bool skipVTables = false)
        {
            return new IValidationResultInternal(native.ToPointer(), skipVTables, true);
        }
        
        /// <summary>
        /// Uses the same reuse-or-create logic as the other wrapper types, producing
        /// IValidationResultInternal objects for addresses it has not yet seen alive.
        /// </summary>
        internal static IValidationResult __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;
            if (NativeToManagedMap.TryGetValue(native, out var __result0) && __result0.TryGetTarget(out var __target0))
            {
                if (!calledFromHook)
                    __target0.__AddrefCallsCount++;
                return __target0;
            }
            IValidationResult __result;
            if (calledFromHook)
                __result = IValidationResult.__CreateInstanceFromHook(native);
            else
                __result = IValidationResult.__CreateInstanceNoHook(native);
            // The count starts at one for the new wrapper before it becomes visible through the
            // map.
            __result.__AddrefCallsCount++;
            __RegisterManagedInstance(native, __result);
            return __result;
        }
        
        internal static void __RegisterManagedInstance(IntPtr native, IValidationResult managed)
        {
            NativeToManagedMap[native] = new WeakReference<IValidationResult>(managed);
        }

        internal void __UnregisterManagedInstance(IntPtr native)
        {
            NativeToManagedMap.TryRemove(__Instance, out _);
        }

        /// <summary>
        /// Volatile makes each read see the latest written value; in the shown code it is only
        /// changed by __GetOrCreateInstance.
        /// </summary>
        protected volatile uint __AddrefCallsCount = 0;

        /// <summary>
        /// The finaliser passes false to Dispose, while the public Dispose passes true and cancels
        /// this finaliser.
        /// </summary>
        ~IValidationResult()
        {
            Dispose(disposing: false);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Every one of the metric properties below forwards to its abstract getter on each read,
        /// with no caching in this class.
        /// </summary>
        public double Accuracy
        {
            get
            {
                return GetAccuracy();
            }
        }
        public double StandardDeviation
        {
            get
            {
                return GetStandardDeviation();
            }
        }
        public double Precision
        {
            get
            {
                return GetPrecision();
            }
        }
        public double Recall
        {
            get
            {
                return GetRecall();
            }
        }
        public double FMeasure
        {
            get
            {
                return GetFMeasure();
            }
        }
        /// <summary>
        /// Each read calls GetConfusionMatrix, so two reads may return different wrappers; they
        /// still compare equal if they wrap the same native address.
        /// </summary>
        public IConfusionMatrix ConfusionMatrix
        {
            get
            {
                return GetConfusionMatrix();
            }
        }
    }

    public unsafe partial class IValidationResult
    {
        /// <summary>
        /// Returns the shared constant and never writes through the double pointer.
        /// </summary>
        private static int _GetAccuracyDelegateHook(global::System.IntPtr __instance, double* Result)
        {
            return unchecked((int)0x80004001u);
        }
        private static int _GetStandardDeviationDelegateHook(global::System.IntPtr __instance, double* Result)
        {
            return unchecked((int)0x80004001u);
        }
        private static int _GetPrecisionDelegateHook(global::System.IntPtr __instance, double* Result)
        {
            return unchecked((int)0x80004001u);
        }
        private static int _GetRecallDelegateHook(global::System.IntPtr __instance, double* Result)
        {
            return unchecked((int)0x80004001u);
        }
        private static int _GetFMeasureDelegateHook(global::System.IntPtr __instance, double* Result)
        {
            return unchecked((int)0x80004001u);
        }
        /// <summary>
        /// Ignores the instance and the result slot and returns the same constant as every other
        /// hook.
        /// </summary>
        private static int _GetConfusionMatrixDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001u);
        }

        public static bool operator==(IValidationResult obj1, IValidationResult obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
            {
                return true;
            }
            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
            {
                return false;
            }
            // Compares native addresses only; the managed identity of the two wrappers is
            // irrelevant once both are non-null.
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(IValidationResult obj1, IValidationResult obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return false;
            }

            var __obj = obj as IValidationResult;
            var __objNotNull = !ReferenceEquals(__obj, null);

            return __objNotNull && __obj == this;
        }

        public override int GetHashCode()
        {
            // The hash depends solely on __Instance, so it changes if a derived class reassigns
            // __Instance while the object is in a hashed collection.
            return ((IntPtr) __Instance).GetHashCode();
        }
    }
}

namespace GarroNo
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    public unsafe abstract partial class IClassificationResult : IDisposable
    {
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal partial struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IClassificationResult@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IClassificationResult@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }
    }
}

namespace GarroNo
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Concurrent;
    using System.Runtime.InteropServices;

    public unsafe abstract partial class IClassificationResult : IDisposable
    {
        /// <summary>
        /// Tracks IClassificationResult wrappers by native address, separately from the other
        /// wrapper types.
        /// </summary>
        internal static readonly ConcurrentDictionary<IntPtr, WeakReference<IClassificationResult>> NativeToManagedMap = new ConcurrentDictionary<IntPtr, WeakReference<IClassificationResult>>();


        internal IntPtr __Instance { get; private protected set; }


        internal static IClassificationResult __CreateInstanceNoHook(IntPtr native, bool skipVTables = false)
        {
            return new IClassificationResultInternal(native.ToPointer(), skipVTables, false);
        }

        internal static IClassificationResult __CreateInstanceFromHook(IntPtr native, bool skipVTables = false)
        {
            return new IClassificationResultInternal(native.ToPointer(), skipVTables, true);
        }
        
        /// <summary>
        /// Returns null for a zero address, a live mapped wrapper if one exists, or a newly
        /// registered IClassificationResultInternal.
        /// </summary>
        internal static IClassificationResult __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;
            if (NativeToManagedMap.TryGetValue(native, out var __result0) && __result0.TryGetTarget(out var __target0))
            {
                if (!calledFromHook)
                    __target0.__AddrefCallsCount++;
                return __target0;
            }
            IClassificationResult __result;
            if (calledFromHook)
                __result = IClassificationResult.__CreateInstanceFromHook(native);
            else
                __result = IClassificationResult.__CreateInstanceNoHook(native);
            // The new wrapper is counted once before registration, whichever factory built it.
            __result.__AddrefCallsCount++;
            __RegisterManagedInstance(native, __result);
            return __result;
        }
        
        internal static void __RegisterManagedInstance(IntPtr native, IClassificationResult managed)
        {
            NativeToManagedMap[native] = new WeakReference<IClassificationResult>(managed);
        }

        internal void __UnregisterManagedInstance(IntPtr native)
        {
            NativeToManagedMap.TryRemove(__Instance, out _);
        }

        protected volatile uint __AddrefCallsCount = 0;

        ~IClassificationResult()
        {
            Dispose(disposing: false);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Forwards every read to GetCategoryLabel, so the string is produced anew each time by the
        /// derived class.
        /// </summary>
        public string CategoryLabel
        {
            get
            {
                return GetCategoryLabel();
            }
        }
        public double Probability
        {
            get
            {
                return GetProbability();
            }
        }
    }

    public unsafe partial class IClassificationResult
    {
        /// <summary>
        /// Takes the result as a ref string, unlike the pointer-based hooks, but still leaves it
        /// unchanged and returns the shared constant.
        /// </summary>
        private static int _GetCategoryLabelDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            return unchecked((int)0x80004001u);
        }
        private static int _GetProbabilityDelegateHook(global::System.IntPtr __instance, double* Result)
        {
            return unchecked((int)0x80004001u);
        }

        public static bool operator==(IClassificationResult obj1, IClassificationResult obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
            {
                return true;
            }
            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
            {
                return false;
            }
            // Null handling above guarantees both operands exist here; equality reduces to
            // matching native addresses.
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(IClassificationResult obj1, IClassificationResult obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return false;
            }

            var __obj = obj as IClassificationResult;
            var __objNotNull = !ReferenceEquals(__obj, null);

            return __objNotNull && __obj == this;
        }

        public override int GetHashCode()
        {
            // Hash follows the native address, consistent with operator==.
            return ((IntPtr) __Instance).GetHashCode();
        }
    }
}

namespace GarroNo
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    public unsafe abstract partial class IClassificationResults : IDisposable
    {
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal partial struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IClassificationResults@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IClassificationResults@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }
    }
}

namespace GarroNo
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Concurrent;
    using System.Runtime.InteropServices;

    public unsafe abstract partial class IClassificationResults : IEnumerable, IDisposable
    {
        /// <summary>
        /// The new modifier hides any like-named static member from a base class, so callers
        /// through IClassificationResults get wrappers of this type.
        /// </summary>
        internal static new IClassificationResults __CreateInstanceNoHook(IntPtr native, bool skipVTables = false)
        {
            return new IClassificationResultsInternal(native.ToPointer(), skipVTables, false);
        }

        internal static new IClassificationResults __CreateInstanceFromHook(IntPtr native, bool skipVTables = false)
        {
            return new IClassificationResultsInternal(native.ToPointer(), skipVTables, true);
        }
        
        /// <summary>
        /// Same steps as the other lookups, with one extra condition on reuse.
        /// </summary>
        internal static new IClassificationResults __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;
            // The type pattern means a live entry of some other type is not reused. In that case a
            // new IClassificationResults wrapper is created and its registration overwrites the
            // entry.
            if (NativeToManagedMap.TryGetValue(native, out var __result0) && __result0.TryGetTarget(out var __target0) && __target0 is IClassificationResults __targetTyped)
            {
                if (!calledFromHook)
                    __targetTyped.__AddrefCallsCount++;
                return __targetTyped;
            }
            IClassificationResults __result;
            if (calledFromHook)
                __result = IClassificationResults.__CreateInstanceFromHook(native);
            else
                __result = IClassificationResults.__CreateInstanceNoHook(native);
            // A fresh wrapper gets its first hand-out count here, whether or not the call came
            // from a hook.
            __result.__AddrefCallsCount++;
            __RegisterManagedInstance(native, __result);
            return __result;
        }
        /// <summary>
        /// Exposed as Element by name. Each read calls GetElement with the index unchecked here, so
        /// bounds handling belongs to the derived class.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("Element")]
        public IClassificationResult this[int Index]
        {
            get
            {
                return GetElement(Index);
            }
        }

        /// <summary>
        /// Re-evaluated on every read via GetCount; a loop using Count as its bound calls it once
        /// per iteration.
        /// </summary>
        public int Count
        {
            get
            {
                return GetCount();
            }
        }
    }

    public unsafe partial class IClassificationResults
    {
        /// <summary>
        /// Returns the shared constant without writing a result pointer.
        /// </summary>
        private static int _GetEnumeratorDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001u);
        }
        private static int _GetElementDelegateHook(global::System.IntPtr __instance, int Index, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001u);
        }
        /// <summary>
        /// Has the same shape as _GetElementDelegateHook and the same fixed return value.
        /// </summary>
        private static int _ItemDelegateHook(global::System.IntPtr __instance, int Index, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001u);
        }
        private static int _GetCountDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001u);
        }

        public static bool operator==(IClassificationResults obj1, IClassificationResults obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
            {
                return true;
            }
            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
            {
                return false;
            }
            // Both operands are non-null at this point, so only the wrapped addresses decide the
            // result.
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(IClassificationResults obj1, IClassificationResults obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return false;
            }

            var __obj = obj as IClassificationResults;
            var __objNotNull = !ReferenceEquals(__obj, null);

            return __objNotNull && __obj == this;
        }

        public override int GetHashCode()
        {
            return ((IntPtr) __Instance).GetHashCode();
        }
    }
}

namespace GarroNo
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    public unsafe abstract partial class IModel : IDisposable
    {
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal partial struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IModel@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IModel@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }
    }
}

namespace GarroNo
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Concurrent;
    using System.Runtime.InteropServices;

    public unsafe abstract partial class IModel : IDisposable
    {
        /// <summary>
        /// This is the per-type map for IModel wrappers, weakly referenced and keyed by native
        /// address.
        /// </summary>
        internal static readonly ConcurrentDictionary<IntPtr, WeakReference<IModel>> NativeToManagedMap = new ConcurrentDictionary<IntPtr, WeakReference<IModel>>();


        internal IntPtr __Instance { get; private protected set; }


        internal static IModel __CreateInstanceNoHook(IntPtr native, bool skipVTables = false)
        {
            return new IModelInternal(native.ToPointer(), skipVTables, false);
        }

        internal static IModel __CreateInstanceFromHook(IntPtr native, bool skipVTables = false)
        {
            return new IModelInternal(native.ToPointer(), skipVTables, true);
        }
        
        /// <summary>
        /// Reuses a live mapped IModel for the address or creates and registers an IModelInternal,
        /// counting hand-outs as the other wrapper types do.
        /// </summary>
        internal static IModel __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;
            if (NativeToManagedMap.TryGetValue(native, out var __result0) && __result0.TryGetTarget(out var __target0))
            {
                if (!calledFromHook)
                    __target0.__AddrefCallsCount++;
                return __target0;
            }
            IModel __result;
            if (calledFromHook)
                __result = IModel.__CreateInstanceFromHook(native);
            else
                __result = IModel.__CreateInstanceNoHook(native);
            __result.__AddrefCallsCount++;
            __RegisterManagedInstance(native, __result);
            return __result;
        }
        
        internal static void __RegisterManagedInstance(IntPtr native, IModel managed)
        {
            NativeToManagedMap[native] = new WeakReference<IModel>(managed);
        }

        internal void __UnregisterManagedInstance(IntPtr native)
        {
            NativeToManagedMap.TryRemove(__Instance, out _);
        }

        /// <summary>
        /// A protected field, so derived wrappers can read and change the count directly.
        /// </summary>
        protected volatile uint __AddrefCallsCount = 0;

        ~IModel()
        {
            Dispose(disposing: false);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            System.GC.SuppressFinalize(this);
        }

        public IStringsCollection CategoryLabels
        {
            get
            {
                return GetCategoryLabels();
            }
        }
        public IStringsCollection Languages
        {
            get
            {
                return GetLanguages();
            }
        }
        /// <summary>
        /// Each read calls GetClassifierType; the enum value is not stored here.
        /// </summary>
        public ClassifierTypeEnum ClassifierType
        {
            get
            {
                return GetClassifierType();
            }
        }
    }

    public unsafe partial class IModel
    {
        /// <summary>
        /// Takes three pointers (instance, object to classify, result) and ignores all of them,
        /// returning the shared constant.
        /// </summary>
        private static int _ClassifyDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Object, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001u);
        }
        private static int _GetCategoryLabelsDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001u);
        }
        private static int _GetLanguagesDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001u);
        }
        private static int _GetClassifierTypeDelegateHook(global::System.IntPtr __instance, GarroNo.ClassifierTypeEnum* Result)
        {
            return unchecked((int)0x80004001u);
        }
        /// <summary>
        /// Ignores the file path and returns the same constant as the other hooks.
        /// </summary>
        private static int _SaveToFileDelegateHook(global::System.IntPtr __instance, string FilePath)
        {
            return unchecked((int)0x80004001u);
        }

        public static bool operator==(IModel obj1, IModel obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
            {
                return true;
            }
            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
            {
                return false;
            }
            // Equality depends only on the native addresses of the two non-null wrappers.
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(IModel obj1, IModel obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return false;
            }

            var __obj = obj as IModel;
            var __objNotNull = !ReferenceEquals(__obj, null);

            return __objNotNull && __obj == this;
        }

        public override int GetHashCode()
        {
            // Returns the native address's hash, so wrappers over one address collide as intended
            // by operator==.
            return ((IntPtr) __Instance).GetHashCode();
        }
    }
}
