/*
 * Defines the callbacks a client implements to receive processing notifications: progress with a
 * percentage, warnings with a page index and text, and per-page completion with a stage value. The
 * progress and warning handlers take Cancel by ref, so the handler can write a value back to the
 * caller; the page callback has no output. __GetOrCreateInstance turns a native address into one
 * wrapper via a static weak-reference map, and equality follows the native address. On the native
 * side, text arrives as LPStr and Cancel as a pointer to a 16-bit short.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace GarroNo
{
    /// <summary>
    /// <para>The interface provides methods for the event handler "client" to accept NotificationCenter notifications of the IProcessingEvents Kind.</para>
    /// <para>See also:
    /// <see cref="INotificationCenter" />
    /// </para>
    /// </summary>
    public unsafe abstract partial class IProcessingEvents : IDisposable
    {
        /// <summary>
        /// One pointer at offset 0; the layout fits a single 8-byte pointer.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IProcessingEvents@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IProcessingEvents@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        private protected int __PointerAdjustment;

        private protected void*[] __OriginalVTables;

        internal global::System.IntPtr __Instance { get; private protected set; }

        private protected bool __ownsNativeInstance;

        internal static IProcessingEvents __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false) => new GarroNo.IProcessingEventsInternal((__Internal*) native, skipVTables, hook: false);

        internal static IProcessingEvents __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false) => new GarroNo.IProcessingEventsInternal((__Internal*) native, skipVTables, hook: true);

        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IProcessingEvents>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IProcessingEvents>>();

        /// <summary>
        /// Zero returns null. A live wrapper is reused, with its count raised only for non-hook
        /// callers. Otherwise a new wrapper is built, counted once and registered, replacing any
        /// dead entry for that address.
        /// </summary>
        internal static IProcessingEvents __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == global::System.IntPtr.Zero)
                return null;

            WeakReference<IProcessingEvents> value;
            IProcessingEvents managed;
            if (NativeToManagedMap.TryGetValue(native, out value) && value.TryGetTarget(out managed))
            {
                if (!calledFromHook)
                    managed.__AddrefCallsCount++;

                return managed;
            }

            if (calledFromHook)
                managed = __CreateInstanceFromHook(native, skipVTables: false);
            else
                managed = __CreateInstanceNoHook(native, skipVTables: false);
            managed.__AddrefCallsCount++;
            __RegisterManagedInstance(native, managed);
            return managed;
        }

        internal static void __RegisterManagedInstance(global::System.IntPtr native, IProcessingEvents @managed)
        {
            NativeToManagedMap[native] = new WeakReference<IProcessingEvents>(@managed);
        }

        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            WeakReference<IProcessingEvents> value;
            NativeToManagedMap.TryRemove(this.__Instance, out value);
        }

        protected volatile uint __AddrefCallsCount;

        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        // Called every time the processing progress has changed.
        public abstract void OnProgress(int Percentage, ref bool Cancel);

        // Called every time a warning occurs while real-time processing.
        public abstract void OnWarning(int PageIndex, string Warning, ref bool Cancel);

        // Called when a page is processed.
        public abstract void OnPageProcessed(int Index, global::GarroNo.PageProcessingStageEnum Stage);

        /// <summary>
        /// Reached only when Dispose() did not complete, since Dispose() suppresses finalization;
        /// false marks the finalizer path.
        /// </summary>
        ~IProcessingEvents()
        {
            Dispose(false);
        }

        /// <summary>
        /// Disposes with true, then suppresses finalization so the finalizer does not repeat the
        /// cleanup.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        private static Delegates.Func_int_IntPtr_int_shortPtr _OnProgressDelegateInstance;

        /// <summary>
        /// Cancel comes in as a short* marked I2, while the managed OnProgress takes ref bool. This
        /// hook returns unchecked((int)0x80004001), or -2147467263, without writing through Cancel,
        /// so the native caller sees Cancel unchanged.
        /// </summary>
        private static unsafe int _OnProgressDelegateHook(global::System.IntPtr __instance, [MarshalAsAttribute(UnmanagedType.I4)] int Percentage, [MarshalAsAttribute(UnmanagedType.I2)] short* Cancel)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_int_charPtr_shortPtr _OnWarningDelegateInstance;

        /// <summary>
        /// Warning is marshaled as LPStr, a null-terminated ANSI string converted to a managed
        /// string for the call, so characters outside the system ANSI code page do not survive.
        /// Cancel is left untouched.
        /// </summary>
        private static unsafe int _OnWarningDelegateHook(global::System.IntPtr __instance, [MarshalAsAttribute(UnmanagedType.I4)] int PageIndex, [MarshalAs(UnmanagedType.LPStr)] string Warning, [MarshalAsAttribute(UnmanagedType.I2)] short* Cancel)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_int_GarroNo_PageProcessingStageEnum _OnPageProcessedDelegateInstance;

        /// <summary>
        /// Index and Stage pass by value and nothing comes back but the fixed return code.
        /// </summary>
        private static int _OnPageProcessedDelegateHook(global::System.IntPtr __instance, [MarshalAsAttribute(UnmanagedType.I4)] int Index, global::GarroNo.PageProcessingStageEnum Stage)
        {
            return unchecked((int)0x80004001);
        }
        /// <summary>
        /// Null against null is equal and null against non-null is unequal; otherwise the native
        /// addresses decide.
        /// </summary>
        public static bool operator==(IProcessingEvents obj1, IProcessingEvents obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
            {
                return true;
            }
            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
            {
                return false;
            }
            return obj1.__Instance == obj2.__Instance;
        }
        
        public static bool operator!=(IProcessingEvents obj1, IProcessingEvents obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return false;
            }
            var other = obj as IProcessingEvents;
            return other != null && other == this;
        }

        /// <summary>
        /// Hashes the native address so that equal wrappers share a hash code.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }
}
