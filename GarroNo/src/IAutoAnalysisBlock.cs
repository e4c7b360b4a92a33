/*
 * Wraps a native auto-analysis block, reached through a raw interface pointer, in an abstract
 * managed class that the block classes share a wrapper registry with. Lookups go through
 * __GetOrCreateInstance, which checks IBlock's weak map keyed by native address, reuses a live
 * wrapper of this type or builds an IAutoAnalysisBlockInternal and registers it. A per-wrapper
 * count rises on each lookup made outside a native callback. The static hook methods each answer
 * E_NOTIMPL, and ==, Equals and GetHashCode all compare native addresses, so wrappers of one
 * address behave as one object.
 */
namespace GarroNo
{
    using __CallingConvention = global::System.Runtime.InteropServices.CallingConvention;
    using __IntPtr = global::System.IntPtr;
    using System = global::System;
    using System.Runtime.InteropServices;
    using System.Security;

    /// <summary>
    /// Abstract managed face of a native auto-analysis block. It adds no members beyond IBlock,
    /// only its own hooks and identity rules.
    /// </summary>
    public abstract unsafe partial class IAutoAnalysisBlock : GarroNo.IBlock, System.IDisposable
    {
        /// <summary>
        /// Holds only the vtable pointer, 8 bytes, matching a 64-bit native interface object.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            /// <summary>
            /// The vtable pointer sits at offset zero and is the only field, so a native object
            /// pointer can be cast straight to __Internal*, as the factory methods below do.
            /// </summary>
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// The constructor is imported by its mangled native name and is tied to that exact
            /// export.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IAutoAnalysisBlock@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// The copy constructor import takes a destination pointer and a source pointer _0, and
            /// is bound by mangled export name just like ctor.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IAutoAnalysisBlock@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// Builds a wrapper without consulting the map; use __GetOrCreateInstance to keep wrappers
        /// unique.
        /// </summary>
        internal static new IAutoAnalysisBlock __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            // The cast reinterprets the native address in place; nothing is copied, so the wrapper
            // reads the native object's own memory.
            return new IAutoAnalysisBlockInternal((IAutoAnalysisBlock.__Internal*) native, skipVTables, calledFromHook:false);
        }

        /// <summary>
        /// Used by __GetOrCreateInstance when calledFromHook is true, so the wrapper records that
        /// it was built during a native callback.
        /// </summary>
        internal static new global::GarroNo.IAutoAnalysisBlock __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IAutoAnalysisBlockInternal((IAutoAnalysisBlock.__Internal*) native, skipVTables, calledFromHook:true);
        }

        /// <summary>
        /// Looks up the IBlock map shared with other block types, then reuses, replaces or creates
        /// a wrapper for the native pointer.
        /// </summary>
        internal static new global::GarroNo.IAutoAnalysisBlock __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            // A zero pointer returns null and leaves the map untouched; no wrapper and no count
            // exist for it.
            if (native == System.IntPtr.Zero) return null;
            global::System.WeakReference<GarroNo.IBlock> result;
            // Entries are weak references, so a registered wrapper can still be collected once
            // nothing else holds it.
            if (GarroNo.IBlock.NativeToManagedMap.TryGetValue(native, out result))
            {
                global::GarroNo.IBlock target;
                // If the weak target has been collected, control falls through and a fresh wrapper
                // replaces the dead entry.
                if (result.TryGetTarget(out target))
                {
                    // An entry of another block type at this address is not reused; it is replaced
                    // below.
                    if (target is GarroNo.IAutoAnalysisBlock)
                    {
                        // Hook-originated lookups leave the count alone so native callbacks do not
                        // inflate it.
                        if (!calledFromHook)
                            ((GarroNo.IAutoAnalysisBlock) target).__AddrefCallsCount++;
                        // Returning the stored object keeps reference identity: two non-hook
                        // lookups of one address give the same instance.
                        return (GarroNo.IAutoAnalysisBlock) target;
                    }
                }
            }
            // New wrappers always get one count, whatever the calledFromHook value.
            var @new = calledFromHook ? __CreateInstanceFromHook(native) : __CreateInstanceNoHook(native);
            // Example: a first non-hook lookup creates a wrapper with count 1; a second non-hook
            // lookup while it lives makes it 2; a hook lookup then leaves it at 2.
            @new.__AddrefCallsCount++;

            // Registration overwrites the existing entry for this address.
            IBlock.__RegisterManagedInstance(native, @new);
            // Both factories build IAutoAnalysisBlockInternal, so this cast cannot fail.
            return (GarroNo.IAutoAnalysisBlock) @new;
        }

        /// <summary>
        /// Each delegate field pairs with the hook that follows it; the delegate type name lists
        /// the signature: an int result, the instance pointer, then the arguments.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            // Returns E_NOTIMPL (0x80004001) to native callers; the static delegate field above
            // keeps the callback alive.
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_GarroNo_BlockTypeEnumPtr _GetTypeDelegateInstance;

        /// <summary>
        /// Result points at caller-owned memory; the hook writes nothing there, so the caller's
        /// value stays as it was.
        /// </summary>
        private static unsafe int _GetTypeDelegateHook(global::System.IntPtr __instance, global::GarroNo.BlockTypeEnum* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetRegionDelegateInstance;

        /// <summary>
        /// Every hook ignores __instance, so the same answer comes back whichever native object
        /// calls it.
        /// </summary>
        private static int _GetRegionDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _PutRegionDelegateInstance;

        /// <summary>
        /// The incoming Value pointer is neither read nor stored.
        /// </summary>
        private static int _PutRegionDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Value)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetBackgroundColorDelegateInstance;

        /// <summary>
        /// The int the caller passed by pointer is left unwritten alongside the failure code.
        /// </summary>
        private static unsafe int _GetBackgroundColorDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_charPtrPtr _GetNameDelegateInstance;

        /// <summary>
        /// Result is passed by ref but never assigned, so the caller's string is unchanged.
        /// </summary>
        private static int _GetNameDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_charPtr _PutNameDelegateInstance;

        /// <summary>
        /// Value is received and discarded; no name is kept anywhere.
        /// </summary>
        private static int _PutNameDelegateHook(global::System.IntPtr __instance, string Value)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_charPtrPtr _GetDescriptionDelegateInstance;

        private static int _GetDescriptionDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_charPtr _PutDescriptionDelegateInstance;

        private static int _PutDescriptionDelegateHook(global::System.IntPtr __instance, string Value)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_GarroNo_BlockLayerTypeEnumPtr _GetBlockLayerTypeDelegateInstance;

        private static unsafe int _GetBlockLayerTypeDelegateHook(global::System.IntPtr __instance, global::GarroNo.BlockLayerTypeEnum* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_int_int _MoveDelegateInstance;

        /// <summary>
        /// DeltaX and DeltaY are ignored; the call moves nothing and reports not implemented.
        /// </summary>
        private static int _MoveDelegateHook(global::System.IntPtr __instance, int DeltaX, int DeltaY)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsTextBlockDelegateInstance;

        /// <summary>
        /// The GetAs hooks from here down share one shape, an instance pointer and a Result
        /// pointer, and give the same failure code without writing Result.
        /// </summary>
        private static int _GetAsTextBlockDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsBarcodeBlockDelegateInstance;

        private static int _GetAsBarcodeBlockDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsRasterPictureBlockDelegateInstance;

        private static int _GetAsRasterPictureBlockDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsTableBlockDelegateInstance;

        private static int _GetAsTableBlockDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsCheckmarkBlockDelegateInstance;

        private static int _GetAsCheckmarkBlockDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsCheckmarkGroupDelegateInstance;

        private static int _GetAsCheckmarkGroupDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsSeparatorBlockDelegateInstance;

        private static int _GetAsSeparatorBlockDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsSeparatorGroupDelegateInstance;

        private static int _GetAsSeparatorGroupDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsVectorPictureBlockDelegateInstance;

        private static int _GetAsVectorPictureBlockDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsAutoAnalysisBlockDelegateInstance;

        /// <summary>
        /// The last hook follows the same rule as the others: E_NOTIMPL and no output.
        /// </summary>
        private static int _GetAsAutoAnalysisBlockDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        /// <summary>
        /// Equality is by native address; a null and a non-null compare unequal.
        /// </summary>
        public static bool operator==(IAutoAnalysisBlock obj1, IAutoAnalysisBlock obj2)
        {
            // Two null references count as equal before any field is read.
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
            {
                return true;
            }
            else if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
            {
                // When exactly one side is null they differ, which also keeps the next line from
                // dereferencing null.
                return false;
            }
            // Only the native addresses are compared, so two distinct wrapper objects for one
            // address are equal.
            return obj1.__Instance == obj2.__Instance;
        }
        public static bool operator!=(IAutoAnalysisBlock obj1, IAutoAnalysisBlock obj2)
        {
            // Defined through == so the two operators can never disagree.
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }
            // The as cast gives null for any other type, including another IBlock subclass at the
            // same address, so such objects never compare equal.
            GarroNo.IAutoAnalysisBlock __obj = obj as GarroNo.IAutoAnalysisBlock;
            // __obj != null runs the overloaded operator, which takes the one-null branch and
            // gives false rather than touching __Instance.
            return __obj != null && this == __obj;
        }

        /// <summary>
        /// The hash uses the native address so it agrees with ==.
        /// </summary>
        public override int GetHashCode()
        {
            // The hash comes from the address as an IntPtr, so equal wrappers land in the same
            // bucket in hashed collections.
            return ((__IntPtr) __Instance).GetHashCode();
        }

        /// <summary>
        /// Static, so one array is held per type rather than per wrapper instance.
        /// </summary>
        private static unsafe void*[] __ManagedVTables;
        private static unsafe void*[] _Thunks;
    }
}
