/*
 * Narrows the dictionary-description wrapper to a standard description, adding a language id and a
 * trigram flag that read and write through abstract Get/Put pairs. It owns no map of its own:
 * __GetOrCreateInstance looks in the base class's shared address map and accepts a hit only if
 * that wrapper is already a standard description. On any other outcome it builds an
 * IStandardDictionaryDescriptionInternal and registers it through the base, which replaces the old
 * entry for that address. Equality still means the same native address, but only between
 * standard-description objects. Its static hooks repeat the base hooks and add four for the new
 * members, all returning a fixed negative code.
 */
namespace GarroNo
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    public unsafe abstract partial class IStandardDictionaryDescription : IDictionaryDescription, IDisposable
    {
        /// <summary>
        /// Same 8-byte layout as the base: one vtable pointer at offset 0.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Cdecl imports from "GarroNo" bound to this type's own entry points; ctor takes only
            /// the memory to initialise.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IStandardDictionaryDescription@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// The copy-style entry also takes a second object pointer, _0.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IStandardDictionaryDescription@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// These share names and parameters with the base factories and hide them. Calls made
        /// through this type therefore build IStandardDictionaryDescriptionInternal, with
        /// calledFromHook set to false here and to true below.
        /// </summary>
        internal static IStandardDictionaryDescription __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new GarroNo.IStandardDictionaryDescriptionInternal(native.ToPointer(), skipVTables, calledFromHook: false);
        }

        internal static IStandardDictionaryDescription __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new GarroNo.IStandardDictionaryDescriptionInternal(native.ToPointer(), skipVTables, calledFromHook: true);
        }

        /// <summary>
        /// Example: if address A maps to a live wrapper of another description kind, the type test
        /// below fails. A standard wrapper is then built, counted at 1 and stored under A, so later
        /// base lookups for A also return it.
        /// </summary>
        internal static IStandardDictionaryDescription __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == global::System.IntPtr.Zero)
                return null;
            WeakReference<IDictionaryDescription> result;
            IDictionaryDescription managed = null;
            // The lookup uses the base map and base types, because wrappers of every description
            // kind share one address space of keys.
            var __TryGetInstance = IDictionaryDescription.NativeToManagedMap.TryGetValue(native, out result) && result.TryGetTarget(out managed);
            // A hit counts only when the cached wrapper is already a standard description; any
            // other kind is treated as a miss.
            if (__TryGetInstance && managed is IStandardDictionaryDescription)
            {
                if (!calledFromHook)
                    ((IStandardDictionaryDescription) managed).__AddrefCallsCount++;
                return (IStandardDictionaryDescription) managed;
            }

            if (calledFromHook)
                managed = __CreateInstanceFromHook(native);
            else
                managed = __CreateInstanceNoHook(native);
            ((IStandardDictionaryDescription) managed).__AddrefCallsCount++;
            // Counted before registration. Storing through the base overwrites whatever entry A
            // held, whether dead or of another kind.
            IDictionaryDescription.__RegisterManagedInstance(native, managed);

            return (IStandardDictionaryDescription) managed;
        }
        
        /// <summary>
        /// Both accessors call GetLanguageId and PutLanguageId and add no logic of their own.
        /// </summary>
        public GarroNo.LanguageIdEnum LanguageId
        {
            get
            {
                var __ret = GetLanguageId();
                return __ret;
            }
            set
            {
                PutLanguageId(value);
            }
        }

        /// <summary>
        /// Exposed as bool, while the hook signatures below carry the flag as a short.
        /// </summary>
        public bool CanUseTrigrams
        {
            get
            {
                var __ret = GetCanUseTrigrams();
                return __ret;
            }
            set
            {
                PutCanUseTrigrams(value);
            }
        }

        /// <summary>
        /// Private static members of the base are not visible here, so this class declares its own
        /// delegate fields and hooks for the eight inherited native calls.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        /// <summary>
        /// Returns the fixed negative code and never writes through Result; every hook in this
        /// class behaves the same way.
        /// </summary>
        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_GarroNo_DictionaryTypeEnumPtr _GetTypeDelegateInstance;
        private static int _GetTypeDelegateHook(global::System.IntPtr __instance, global::GarroNo.DictionaryTypeEnum* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetWeightDelegateInstance;
        private static int _GetWeightDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_int _PutWeightDelegateInstance;
        private static int _PutWeightDelegateHook(global::System.IntPtr __instance, int NewValue)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsStandardDictionaryDescriptionDelegateInstance;
        private static int _GetAsStandardDictionaryDescriptionDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsUserDictionaryDescriptionDelegateInstance;
        private static int _GetAsUserDictionaryDescriptionDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsRegExpDictionaryDescriptionDelegateInstance;
        private static int _GetAsRegExpDictionaryDescriptionDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsExternalDictionaryDescriptionDelegateInstance;
        private static int _GetAsExternalDictionaryDescriptionDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        /// <summary>
        /// The four hooks from here on cover the members this class adds: the language id and
        /// trigram getters and setters.
        /// </summary>
        private static Delegates.Func_int_IntPtr_GarroNo_LanguageIdEnumPtr _GetLanguageIdDelegateInstance;
        private static int _GetLanguageIdDelegateHook(global::System.IntPtr __instance, global::GarroNo.LanguageIdEnum* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_GarroNo_LanguageIdEnum _PutLanguageIdDelegateInstance;
        private static int _PutLanguageIdDelegateHook(global::System.IntPtr __instance, global::GarroNo.LanguageIdEnum NewValue)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_shortPtr _GetCanUseTrigramsDelegateInstance;
        /// <summary>
        /// The flag is read and written as a 16-bit short on this path.
        /// </summary>
        private static int _GetCanUseTrigramsDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_short _PutCanUseTrigramsDelegateInstance;
        private static int _PutCanUseTrigramsDelegateHook(global::System.IntPtr __instance, short NewValue)
        {
            return -2147467263;
        }
        /// <summary>
        /// Abstract accessors for the two added properties, supplied by a concrete subclass.
        /// </summary>
        public abstract global::GarroNo.LanguageIdEnum GetLanguageId();

        public abstract void PutLanguageId(global::GarroNo.LanguageIdEnum NewValue);

        public abstract bool GetCanUseTrigrams();

        public abstract void PutCanUseTrigrams(bool NewValue);

        /// <summary>
        /// These operators take the derived type and apply the same rules as the base: null checks
        /// first, then native address comparison.
        /// </summary>
        public static bool operator==(IStandardDictionaryDescription obj1, IStandardDictionaryDescription obj2)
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

        public static bool operator!=(IStandardDictionaryDescription obj1, IStandardDictionaryDescription obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Only an IStandardDictionaryDescription can compare equal here. A wrapper of another
        /// description kind gives false even when it holds the same address, because as yields
        /// null.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            { 
                return false;
            }

            return (obj as IStandardDictionaryDescription) == this;
        }

        /// <summary>
        /// Hashes the native address, matching both this class's Equals and the base's.
        /// </summary>
        public override int GetHashCode()
        {
            return this.__Instance.GetHashCode();
        }

        static void*[] _Thunks;

        static void*[] __ManagedVTables;
    }
}
