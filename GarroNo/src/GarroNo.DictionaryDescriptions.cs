/*
 * Managed wrappers around native COM-style objects: three kinds of dictionary description and one
 * external-dictionary result callback, each laid out as a single vtable pointer. A native address
 * reaches managed code through __GetOrCreateInstance. It returns the wrapper already held in a
 * weak native-to-managed map, or builds a new one and registers it, counting each hand-out in
 * __AddrefCallsCount. The description classes expose abstract getter and setter methods, with
 * properties forwarding to them, and keep static delegate hooks that answer every native call with
 * the COM result E_NOTIMPL. IExternalDictionaryCallback keeps its own maps and allocates its own
 * native memory; its AddRef and Release hooks keep a reference count and pin the wrapper in a
 * strong map while that count is above zero, and its result hook forwards native results to the
 * abstract ExternalDictionaryResult. All four classes compare and hash by native address, so two
 * wrappers of one native object are equal.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace GarroNo
{
    
    /// <summary>
    /// Derives from IDictionaryDescription and describes an internal user dictionary.
    /// </summary>
    public unsafe abstract partial class IUserDictionaryDescription : GarroNo.IDictionaryDescription, IDisposable
    {
        /// <summary>
        /// Native layout of the object: a single field at offset 0 and a fixed size of 8 bytes,
        /// which matches one pointer in a 64-bit process; native addresses are cast to this struct
        /// when a wrapper is built.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            /// <summary>
            /// The vtable pointer at the start of the native object; a layout change must keep it
            /// at offset 0 and keep the size matching the native side.
            /// </summary>
            [FieldOffset(0)]
            public global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Bound only by its exported entry-point name; it takes the native instance address
            /// and returns an IntPtr. SuppressUnmanagedCodeSecurity skips the unmanaged-code
            /// permission stack walk on each call.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IUserDictionaryDescription@@QEAA@XZ")]

            public static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// Takes the instance address plus a second native address _0; like ctor it is resolved
            /// by exported name on first call, so a changed native export surfaces then as
            /// EntryPointNotFoundException.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IUserDictionaryDescription@@QEAA@AEBU0@@Z")]

            public static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// Retrieve or change the file name of the dictionary.
        /// </summary>
        public abstract string GetFileName();

        /// <summary>
        /// Abstract setter paired with GetFileName; the FileName property setter forwards here, so
        /// an override alone decides what assigning FileName does.
        /// </summary>
        public abstract void PutFileName(string NewValue);

        #region Interop

        /// <summary>
        /// Builds a fresh wrapper with the hook flag false; it neither reads nor updates the
        /// native-to-managed map, so callers that need one wrapper per address go through
        /// __GetOrCreateInstance.
        /// </summary>
        internal static IUserDictionaryDescription __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IUserDictionaryDescriptionInternal((IUserDictionaryDescription.__Internal*) native.ToPointer(), skipVTables, false);
        }
        /// <summary>
        /// Same as __CreateInstanceNoHook except that true is passed as the last constructor
        /// argument, marking the wrapper as created on behalf of a native callback.
        /// </summary>
        internal static IUserDictionaryDescription __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IUserDictionaryDescriptionInternal((IUserDictionaryDescription.__Internal*) native.ToPointer(), skipVTables, true);
        }

        /// <summary>
        /// Maps a native address to its managed wrapper. Zero gives null. A live wrapper of this
        /// type already in the map is reused, and its __AddrefCallsCount rises unless the request
        /// comes from a hook; otherwise a new wrapper is built, counted once and registered.
        /// Example: two ordinary calls for address A return the same object with a count of 2.
        /// </summary>
        internal static IUserDictionaryDescription __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == global::System.IntPtr.Zero)
                return null;
            // The map belongs to IDictionaryDescription and is shared by every description kind,
            // so an entry for this address may have been made through another derived type.
            if (IDictionaryDescription.NativeToManagedMap.TryGetValue(native, out var __target))
            {
                if (__target.TryGetTarget(out var __existing))
                {
                    // A live entry of a different description type fails this test and falls
                    // through, so a new wrapper of this type is created and registered for the
                    // same address.
                    if (__existing is IUserDictionaryDescription __typedExisting)
                    {
                        if (!calledFromHook)
                            ((IUserDictionaryDescription) __typedExisting).__AddrefCallsCount++;
                        return (IUserDictionaryDescription) __typedExisting;
                    }
                }
            }
            IUserDictionaryDescription __result0;
            // Only the factory differs by calledFromHook here; both paths raise the new wrapper's
            // count and register it, unlike the reuse branch above, which skips the count for
            // hooks.
            if (calledFromHook)
                __result0 = IUserDictionaryDescription.__CreateInstanceFromHook(native);
            else
                __result0 = IUserDictionaryDescription.__CreateInstanceNoHook(native);
            ((IUserDictionaryDescription) __result0).__AddrefCallsCount++;
            IDictionaryDescription.__RegisterManagedInstance(native, __result0);
            return (IUserDictionaryDescription) __result0;
        }

        #endregion

        /// <summary>
        /// Static, so one array is shared by every wrapper of this class.
        /// </summary>
        private static unsafe void*[] __ManagedVTables;

        /// <summary>
        /// Also static and shared by every wrapper of this class.
        /// </summary>
        private static unsafe void*[] _Thunks;

        /// <summary>
        /// Each hook is stored in a static delegate field initialised from its method, so one
        /// delegate object per hook exists for the class and stays referenced while the type is
        /// loaded.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance
                = _GetApplicationDelegateHook;

        private static Delegates.Func_int_IntPtr_GarroNo_DictionaryTypeEnumPtr _GetTypeDelegateInstance
                = _GetTypeDelegateHook;

        private static Delegates.Func_int_IntPtr_intPtr _GetWeightDelegateInstance
                = _GetWeightDelegateHook;

        private static Delegates.Func_int_IntPtr_int _PutWeightDelegateInstance
                = _PutWeightDelegateHook;

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsStandardDictionaryDescriptionDelegateInstance
                = _GetAsStandardDictionaryDescriptionDelegateHook;

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsUserDictionaryDescriptionDelegateInstance
                = _GetAsUserDictionaryDescriptionDelegateHook;

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsRegExpDictionaryDescriptionDelegateInstance
                = _GetAsRegExpDictionaryDescriptionDelegateHook;

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsExternalDictionaryDescriptionDelegateInstance
                = _GetAsExternalDictionaryDescriptionDelegateHook;

        private static Delegates.Func_int_IntPtr_charPtrPtr _GetFileNameDelegateInstance
                = _GetFileNameDelegateHook;

        private static Delegates.Func_int_IntPtr_charPtr _PutFileNameDelegateInstance
                = _PutFileNameDelegateHook;

        /// <summary>
        /// Every hook in this class ignores its arguments and returns 0x80004001, the COM E_NOTIMPL
        /// result, without writing through any Result pointer, so a native caller gets no value
        /// back from these slots.
        /// </summary>
        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static unsafe int _GetTypeDelegateHook(global::System.IntPtr __instance, global::GarroNo.DictionaryTypeEnum* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static unsafe int _GetWeightDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _PutWeightDelegateHook(global::System.IntPtr __instance, int NewValue)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetAsStandardDictionaryDescriptionDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetAsUserDictionaryDescriptionDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetAsRegExpDictionaryDescriptionDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetAsExternalDictionaryDescriptionDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        /// <summary>
        /// Result is passed by ref here, but like the other outputs it is left untouched and
        /// E_NOTIMPL is reported.
        /// </summary>
        private static int _GetFileNameDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            return unchecked((int) 0x80004001);
        }

        /// <summary>
        /// NewValue is ignored, so a native call through this slot does not reach the abstract
        /// PutFileName override.
        /// </summary>
        private static int _PutFileNameDelegateHook(global::System.IntPtr __instance, string NewValue)
        {
            return unchecked((int) 0x80004001);
        }



        /// <summary>
        /// Adds no caching or checks: every read calls GetFileName and every write calls
        /// PutFileName on the concrete override.
        /// </summary>
        public string FileName
        {
            get
            {
                return GetFileName();
            }

            set
            {
                PutFileName(value);
            }
        }

        /// <summary>
        /// Two null references are equal, a single null is not, and otherwise equality means the
        /// same native address in __Instance, so two distinct managed objects over one native
        /// object compare equal.
        /// </summary>
        public static bool operator==(IUserDictionaryDescription obj1, IUserDictionaryDescription obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
            {
                return true;
            }

            // Reached with at least one side non-null; if exactly one side is null the result is
            // false, which also stops the dereference below from running on null.
            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
            {
                return false;
            }

            return obj1.__Instance == obj2.__Instance;
        }

        /// <summary>
        /// Negation of ==, so it has the same null handling.
        /// </summary>
        public static bool operator!=(IUserDictionaryDescription obj1, IUserDictionaryDescription obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// A null or an object of another type gives false; otherwise it defers to == and so
        /// compares native addresses.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            var result = obj as IUserDictionaryDescription;
            return result != null && this == result;
        }

        /// <summary>
        /// Hashes the native address, which keeps hashing consistent with Equals; a wrapper stored
        /// as a key must keep the same __Instance while stored.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }

    /// <summary>
    /// Derives from IDictionaryDescription and describes an internal dictionary
    /// containing regular expressions.
    /// </summary>
    public unsafe abstract partial class IRegExpDictionaryDescription : GarroNo.IDictionaryDescription, IDisposable
    {
        /// <summary>
        /// Same layout as the other wrappers: one vtable pointer at offset 0 in a fixed 8-byte
        /// struct.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            public global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Resolved by exported name on first call; takes the native instance address and
            /// returns an IntPtr.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IRegExpDictionaryDescription@@QEAA@XZ")]

            public static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// Takes the instance address and a second native address _0, bound by exported name
            /// like ctor.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IRegExpDictionaryDescription@@QEAA@AEBU0@@Z")]

            public static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// Set the regular expression list
        /// </summary>
        public abstract void SetText(string NewValue);

        #region Interop

        /// <summary>
        /// Fresh wrapper with the hook flag false; the shared map is not consulted or changed.
        /// </summary>
        internal static IRegExpDictionaryDescription __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IRegExpDictionaryDescriptionInternal((IRegExpDictionaryDescription.__Internal*) native.ToPointer(), skipVTables, false);
        }
        /// <summary>
        /// Fresh wrapper marked as created for a native callback; the map is not touched here
        /// either.
        /// </summary>
        internal static IRegExpDictionaryDescription __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IRegExpDictionaryDescriptionInternal((IRegExpDictionaryDescription.__Internal*) native.ToPointer(), skipVTables, true);
        }

        /// <summary>
        /// Same lookup-or-create flow as the user description. Example: a hook call for an address
        /// already wrapped as this type returns the existing object without raising its count,
        /// while a hook call for an unknown address creates, counts and registers a new one.
        /// </summary>
        internal static IRegExpDictionaryDescription __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == global::System.IntPtr.Zero)
                return null;
            if (IDictionaryDescription.NativeToManagedMap.TryGetValue(native, out var __target))
            {
                if (__target.TryGetTarget(out var __existing))
                {
                    // An entry of another description kind for the same address is not reused; a
                    // new wrapper of this type replaces it through __RegisterManagedInstance
                    // below.
                    if (__existing is IRegExpDictionaryDescription __typedExisting)
                    {
                        if (!calledFromHook)
                            ((IRegExpDictionaryDescription) __typedExisting).__AddrefCallsCount++;
                        return (IRegExpDictionaryDescription) __typedExisting;
                    }
                }
            }
            IRegExpDictionaryDescription __result0;
            if (calledFromHook)
                __result0 = IRegExpDictionaryDescription.__CreateInstanceFromHook(native);
            else
                __result0 = IRegExpDictionaryDescription.__CreateInstanceNoHook(native);
            ((IRegExpDictionaryDescription) __result0).__AddrefCallsCount++;
            IDictionaryDescription.__RegisterManagedInstance(native, __result0);
            return (IRegExpDictionaryDescription) __result0;
        }

        #endregion

        /// <summary>
        /// Static, shared by every wrapper of this class.
        /// </summary>
        private static unsafe void*[] __ManagedVTables;

        private static unsafe void*[] _Thunks;

        /// <summary>
        /// Static delegate fields, one per hook, shared by every wrapper of this class and
        /// referenced while the type is loaded.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance
                = _GetApplicationDelegateHook;

        private static Delegates.Func_int_IntPtr_GarroNo_DictionaryTypeEnumPtr _GetTypeDelegateInstance
                = _GetTypeDelegateHook;

        private static Delegates.Func_int_IntPtr_intPtr _GetWeightDelegateInstance
                = _GetWeightDelegateHook;

        private static Delegates.Func_int_IntPtr_int _PutWeightDelegateInstance
                = _PutWeightDelegateHook;

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsStandardDictionaryDescriptionDelegateInstance
                = _GetAsStandardDictionaryDescriptionDelegateHook;

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsUserDictionaryDescriptionDelegateInstance
                = _GetAsUserDictionaryDescriptionDelegateHook;

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsRegExpDictionaryDescriptionDelegateInstance
                = _GetAsRegExpDictionaryDescriptionDelegateHook;

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsExternalDictionaryDescriptionDelegateInstance
                = _GetAsExternalDictionaryDescriptionDelegateHook;

        /// <summary>
        /// The SetText slot takes the text as a string argument; its hook, like the rest, reports
        /// E_NOTIMPL.
        /// </summary>
        private static Delegates.Func_int_IntPtr_charPtr _SetTextDelegateInstance
                = _SetTextDelegateHook;

        /// <summary>
        /// Each hook here returns E_NOTIMPL and writes nothing back to the native caller.
        /// </summary>
        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static unsafe int _GetTypeDelegateHook(global::System.IntPtr __instance, global::GarroNo.DictionaryTypeEnum* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static unsafe int _GetWeightDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _PutWeightDelegateHook(global::System.IntPtr __instance, int NewValue)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetAsStandardDictionaryDescriptionDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetAsUserDictionaryDescriptionDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetAsRegExpDictionaryDescriptionDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetAsExternalDictionaryDescriptionDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        /// <summary>
        /// NewValue is discarded, so the abstract SetText override is not reached through this
        /// slot.
        /// </summary>
        private static int _SetTextDelegateHook(global::System.IntPtr __instance, string NewValue)
        {
            return unchecked((int) 0x80004001);
        }

        /// <summary>
        /// Equal when both are null or both wrap the same native address; exactly one null gives
        /// false.
        /// </summary>
        public static bool operator==(IRegExpDictionaryDescription obj1, IRegExpDictionaryDescription obj2)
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

        public static bool operator!=(IRegExpDictionaryDescription obj1, IRegExpDictionaryDescription obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// False for null or for a non-IRegExpDictionaryDescription; otherwise native addresses are
        /// compared through ==.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            var result = obj as IRegExpDictionaryDescription;
            return result != null && this == result;
        }

        /// <summary>
        /// Hash of the native address, matching Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }

    /// <summary>
    /// Derives from IDictionaryDescription and describes an external dictionary.
    /// </summary>
    public unsafe abstract partial class IExternalDictionaryDescription : GarroNo.IDictionaryDescription, IDisposable
    {
        /// <summary>
        /// One vtable pointer at offset 0, fixed at 8 bytes like the other wrappers.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            public global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Resolved by exported name on first call; takes the native instance address.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IExternalDictionaryDescription@@QEAA@XZ")]

            public static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// Takes the instance address and another native address _0, bound by exported name.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IExternalDictionaryDescription@@QEAA@AEBU0@@Z")]

            public static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// Sets the external dictionary that this description represents.
        /// </summary>
        public abstract void SetDictionary(GarroNo.IExternalDictionary Dictionary);

        /// <summary>
        /// Get or set the CheckPrefixes flag.
        /// </summary>
        public abstract bool GetCheckPrefixes();

        /// <summary>
        /// Setter behind the CheckPrefixes property.
        /// </summary>
        public abstract void PutCheckPrefixes(bool NewValue);

        /// <summary>
        /// Get or set the FullFuzzySupport flag.
        /// </summary>
        public abstract bool GetFullFuzzySupport();

        /// <summary>
        /// Setter behind the FullFuzzySupport property.
        /// </summary>
        public abstract void PutFullFuzzySupport(bool NewValue);

        #region Interop

        /// <summary>
        /// Fresh wrapper, hook flag false, map untouched.
        /// </summary>
        internal static IExternalDictionaryDescription __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IExternalDictionaryDescriptionInternal((IExternalDictionaryDescription.__Internal*) native.ToPointer(), skipVTables, false);
        }
        /// <summary>
        /// Fresh wrapper marked as created for a native callback.
        /// </summary>
        internal static IExternalDictionaryDescription __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IExternalDictionaryDescriptionInternal((IExternalDictionaryDescription.__Internal*) native.ToPointer(), skipVTables, true);
        }

        /// <summary>
        /// Reuses a live wrapper of this type registered in the shared description map, raising its
        /// count unless called from a hook; otherwise it creates, counts once and registers a new
        /// wrapper for the address.
        /// </summary>
        internal static IExternalDictionaryDescription __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == global::System.IntPtr.Zero)
                return null;
            if (IDictionaryDescription.NativeToManagedMap.TryGetValue(native, out var __target))
            {
                if (__target.TryGetTarget(out var __existing))
                {
                    if (__existing is IExternalDictionaryDescription __typedExisting)
                    {
                        if (!calledFromHook)
                            ((IExternalDictionaryDescription) __typedExisting).__AddrefCallsCount++;
                        return (IExternalDictionaryDescription) __typedExisting;
                    }
                }
            }
            IExternalDictionaryDescription __result0;
            if (calledFromHook)
                __result0 = IExternalDictionaryDescription.__CreateInstanceFromHook(native);
            else
                __result0 = IExternalDictionaryDescription.__CreateInstanceNoHook(native);
            ((IExternalDictionaryDescription) __result0).__AddrefCallsCount++;
            IDictionaryDescription.__RegisterManagedInstance(native, __result0);
            return (IExternalDictionaryDescription) __result0;
        }

        #endregion

        /// <summary>
        /// Static, shared by every wrapper of this class.
        /// </summary>
        private static unsafe void*[] __ManagedVTables;

        private static unsafe void*[] _Thunks;

        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance
                = _GetApplicationDelegateHook;

        private static Delegates.Func_int_IntPtr_GarroNo_DictionaryTypeEnumPtr _GetTypeDelegateInstance
                = _GetTypeDelegateHook;

        private static Delegates.Func_int_IntPtr_intPtr _GetWeightDelegateInstance
                = _GetWeightDelegateHook;

        private static Delegates.Func_int_IntPtr_int _PutWeightDelegateInstance
                = _PutWeightDelegateHook;

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsStandardDictionaryDescriptionDelegateInstance
                = _GetAsStandardDictionaryDescriptionDelegateHook;

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsUserDictionaryDescriptionDelegateInstance
                = _GetAsUserDictionaryDescriptionDelegateHook;

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsRegExpDictionaryDescriptionDelegateInstance
                = _GetAsRegExpDictionaryDescriptionDelegateHook;

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsExternalDictionaryDescriptionDelegateInstance
                = _GetAsExternalDictionaryDescriptionDelegateHook;

        /// <summary>
        /// The dictionary reaches this slot as a raw address rather than a managed
        /// IExternalDictionary.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _SetDictionaryDelegateInstance
                = _SetDictionaryDelegateHook;

        /// <summary>
        /// The prefix and fuzzy flags travel through the native slots as 16-bit short values, while
        /// the managed API uses bool.
        /// </summary>
        private static Delegates.Func_int_IntPtr_shortPtr _GetCheckPrefixesDelegateInstance
                = _GetCheckPrefixesDelegateHook;

        private static Delegates.Func_int_IntPtr_short _PutCheckPrefixesDelegateInstance
                = _PutCheckPrefixesDelegateHook;

        private static Delegates.Func_int_IntPtr_shortPtr _GetFullFuzzySupportDelegateInstance
                = _GetFullFuzzySupportDelegateHook;

        private static Delegates.Func_int_IntPtr_short _PutFullFuzzySupportDelegateInstance
                = _PutFullFuzzySupportDelegateHook;

        /// <summary>
        /// All hooks in this class return E_NOTIMPL and write nothing through their Result
        /// pointers.
        /// </summary>
        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static unsafe int _GetTypeDelegateHook(global::System.IntPtr __instance, global::GarroNo.DictionaryTypeEnum* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static unsafe int _GetWeightDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _PutWeightDelegateHook(global::System.IntPtr __instance, int NewValue)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetAsStandardDictionaryDescriptionDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetAsUserDictionaryDescriptionDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetAsRegExpDictionaryDescriptionDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetAsExternalDictionaryDescriptionDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        /// <summary>
        /// The Dictionary address is neither wrapped nor passed on, so SetDictionary is not called
        /// from here.
        /// </summary>
        private static int _SetDictionaryDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Dictionary)
        {
            return unchecked((int) 0x80004001);
        }

        /// <summary>
        /// Nothing is written through Result, so the native caller receives no flag value.
        /// </summary>
        private static unsafe int _GetCheckPrefixesDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int) 0x80004001);
        }

        /// <summary>
        /// NewValue is ignored; PutCheckPrefixes is not reached through this slot.
        /// </summary>
        private static int _PutCheckPrefixesDelegateHook(global::System.IntPtr __instance, short NewValue)
        {
            return unchecked((int) 0x80004001);
        }

        private static unsafe int _GetFullFuzzySupportDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _PutFullFuzzySupportDelegateHook(global::System.IntPtr __instance, short NewValue)
        {
            return unchecked((int) 0x80004001);
        }



        /// <summary>
        /// Forwards every read to GetCheckPrefixes and every write to PutCheckPrefixes with no
        /// caching.
        /// </summary>
        public bool CheckPrefixes
        {
            get
            {
                return GetCheckPrefixes();
            }

            set
            {
                PutCheckPrefixes(value);
            }
        }

        /// <summary>
        /// Forwards to GetFullFuzzySupport and PutFullFuzzySupport on each access.
        /// </summary>
        public bool FullFuzzySupport
        {
            get
            {
                return GetFullFuzzySupport();
            }

            set
            {
                PutFullFuzzySupport(value);
            }
        }


        /// <summary>
        /// Equality by native address with the same null rules as the other wrappers.
        /// </summary>
        public static bool operator==(IExternalDictionaryDescription obj1, IExternalDictionaryDescription obj2)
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

        public static bool operator!=(IExternalDictionaryDescription obj1, IExternalDictionaryDescription obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// False for null or another type, else the native addresses are compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            var result = obj as IExternalDictionaryDescription;
            return result != null && this == result;
        }

        /// <summary>
        /// Hash of the native address, consistent with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }

    /// <summary>
    /// Receives results from an external dictionary through a native callback.
    /// </summary>
    public unsafe abstract partial class IExternalDictionaryCallback : IDisposable
    {
        /// <summary>
        /// Same 8-byte layout holding only the vtable pointer; the constructor allocates exactly
        /// sizeof this struct.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            public global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Resolved by exported name on first call; takes the native instance address.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IExternalDictionaryCallback@@QEAA@XZ")]

            public static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// Takes the instance address and a second native address _0.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IExternalDictionaryCallback@@QEAA@AEBU0@@Z")]

            public static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// Native address this wrapper stands for; the constructor sets it to memory it allocates
        /// itself, and equality, hashing and the maps key on it.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }

        private protected int __PointerAdjustment;
        /// <summary>
        /// Weak map from native address to wrapper, so hooks can find a wrapper without keeping it
        /// alive; the indexer in __RegisterManagedInstance replaces any earlier entry for the same
        /// address.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<GarroNo.IExternalDictionaryCallback>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<GarroNo.IExternalDictionaryCallback>>();
        /// <summary>
        /// Strong map holding a wrapper while native code has outstanding references, so the
        /// garbage collector cannot reclaim a wrapper native code still points to; AddRef adds the
        /// entry when the count reaches 1 and Release removes it at 0.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, GarroNo.IExternalDictionaryCallback> NativeToManagedHardMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, GarroNo.IExternalDictionaryCallback>();
        private protected void*[] __OriginalVTables;

        /// <summary>
        /// Native-side reference count, changed only by the AddRef and Release hooks under a lock
        /// on the wrapper; public Dispose does nothing while it is non-zero.
        /// </summary>
        private volatile uint __ExternalReferencesCount = 0;
        /// <summary>
        /// Counts hand-outs to managed callers through __GetOrCreateInstance, kept apart from the
        /// native reference count.
        /// </summary>
        protected volatile uint __AddrefCallsCount = 0;
        /// <summary>
        /// Set to true by the constructor, which allocates the native memory; __GetInstance checks
        /// it before calling SetupVTables.
        /// </summary>
        private protected bool __ownsNativeInstance;

        /// <summary>
        /// Fresh wrapper over an existing native address with the hook flag false; the map is not
        /// touched.
        /// </summary>
        internal static IExternalDictionaryCallback __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IExternalDictionaryCallbackInternal((IExternalDictionaryCallback.__Internal*) native.ToPointer(), skipVTables, false);
        }
        /// <summary>
        /// Fresh wrapper marked as created for a native callback; the map is not touched.
        /// </summary>
        internal static IExternalDictionaryCallback __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IExternalDictionaryCallbackInternal((IExternalDictionaryCallback.__Internal*) native.ToPointer(), skipVTables, true);
        }

        /// <summary>
        /// Resolves a native address for the hooks. Unlike __GetOrCreateInstance it never creates a
        /// wrapper, and it throws when the address is unregistered or its wrapper has been
        /// collected, so such a native call fails inside the hook.
        /// </summary>
        internal static IExternalDictionaryCallback __GetInstance(global::System.IntPtr native)
        {
            if (NativeToManagedMap.TryGetValue(native, out var __target))
            {
                if (__target.TryGetTarget(out var __result0))
                {
                    // For wrappers that own their native memory, SetupVTables runs on every lookup
                    // before the wrapper is returned.
                    if (__result0.__ownsNativeInstance)
                        __result0.SetupVTables();
                    return __result0;
                }
            }
            throw new global::System.Exception("No managed instance was found");
        }

        /// <summary>
        /// Lookup-or-create over this class's own map. A live wrapper is reused, with
        /// __AddrefCallsCount raised unless calledFromHook; zero gives null.
        /// </summary>
        internal static IExternalDictionaryCallback __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == global::System.IntPtr.Zero)
                return null;
            if (NativeToManagedMap.TryGetValue(native, out var __target))
            {
                if (__target.TryGetTarget(out var __existing))
                {
                    if (!calledFromHook)
                        __existing.__AddrefCallsCount++;
                    return __existing;
                }
            }
            // On the hook path a missing wrapper is created and returned without being counted or
            // registered, so a later lookup for the same address builds another one.
            if (calledFromHook)
                return GarroNo.IExternalDictionaryCallback.__CreateInstanceFromHook(native);
            var __result0 = IExternalDictionaryCallback.__CreateInstanceNoHook(native);
            __result0.__AddrefCallsCount++;
            IExternalDictionaryCallback.__RegisterManagedInstance(native, __result0);
            return __result0;
        }

        /// <summary>
        /// Stores only a weak reference, overwriting any earlier entry for the address; the strong
        /// map is managed separately by AddRef and Release.
        /// </summary>
        internal static void __RegisterManagedInstance(global::System.IntPtr native, IExternalDictionaryCallback @managed)
        {
            NativeToManagedMap[native] = new WeakReference<IExternalDictionaryCallback>(@managed);
        }

        /// <summary>
        /// Removes the weak-map entry keyed by this wrapper's own __Instance.
        /// </summary>
        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            NativeToManagedMap.TryRemove(__Instance, out _);
        }

        /// <summary>
        /// Allocates sizeof(__Internal) bytes of unmanaged memory with AllocHGlobal, marks it owned
        /// and registers this wrapper under that address. Registration comes before SetupVTables,
        /// so the address already maps to this wrapper while the tables are set up.
        /// </summary>
        protected unsafe IExternalDictionaryCallback()
        {
            __Instance = Marshal.AllocHGlobal(sizeof(__Internal));
            __ownsNativeInstance = true;
            __RegisterManagedInstance(__Instance, this);
            // The argument is true only when the runtime type's full name is exactly this string;
            // a derived class with another name passes false.
            SetupVTables(GetType().FullName == "GarroNo.IExternalDictionaryCallback");
        }

        /// <summary>
        /// Runs Dispose(false) whatever the native reference count, since the count check exists
        /// only in the public Dispose.
        /// </summary>
        ~IExternalDictionaryCallback()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// While native references remain it returns without disposing and leaves the finalizer
        /// registered; at count zero it runs Dispose(true) and suppresses finalization so cleanup
        /// does not run a second time.
        /// </summary>
        public void Dispose()
        {
            if (__ExternalReferencesCount != 0) return;
            Dispose(disposing: true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Static, shared by every callback wrapper.
        /// </summary>
        private static unsafe void*[] __ManagedVTables;

        private static unsafe void*[] _Thunks;

        /// <summary>
        /// Called by the native result hook, once per hook call, with the word, confidence and
        /// request index exactly as native code passed them.
        /// </summary>
        public abstract void ExternalDictionaryResult(string Word, int Confidence, int RequestIndex);

        private static Delegates.Func_int_IntPtr_charPtr_int_int _ExternalDictionaryResultDelegateInstance
                = _ExternalDictionaryResultDelegateHook;

        /// <summary>
        /// Resolves the wrapper for the calling native address, forwards the three arguments
        /// unchanged and returns 0 (S_OK). If __GetInstance or the override throws, the exception
        /// leaves the hook and no result code is returned.
        /// </summary>
        private static int _ExternalDictionaryResultDelegateHook(global::System.IntPtr __instance, string Word, int Confidence, int RequestIndex)
        {
            var __ret = __GetInstance(__instance);
            __ret.ExternalDictionaryResult(Word, Confidence, RequestIndex);
            return 0;
        }

        private static Delegates.Func_uint_IntPtr _AddRefDelegateInstance
                = _AddRefDelegateHook;

        /// <summary>
        /// Native AddRef: under a lock on the wrapper it increments the external count and, on the
        /// change from 0 to 1, stores the wrapper in the strong map. Example: the first AddRef
        /// returns 1 and pins the wrapper; a second returns 2 and leaves the map alone.
        /// </summary>
        internal static uint _AddRefDelegateHook(global::System.IntPtr __instance)
        {
            var __target = __GetInstance(__instance);
            lock (__target)
            {
                var __result0 = ++__target.__ExternalReferencesCount;
                if (__result0 == 1) NativeToManagedHardMap[__instance] = __target;
                return __result0;
            }
        }

        private static Delegates.Func_uint_IntPtr _ReleaseDelegateInstance
                = _ReleaseDelegateHook;

        /// <summary>
        /// Native Release: decrements under the same lock and unpins at zero. Example: going from 2
        /// to 1 keeps the pin; going from 1 to 0 removes the strong entry, so only the weak map
        /// remains and the wrapper can be collected once managed code drops it.
        /// </summary>
        private static uint _ReleaseDelegateHook(global::System.IntPtr __instance)
        {
            var __target = __GetInstance(__instance);
            lock (__target)
            {
                var __result0 = --__target.__ExternalReferencesCount;
                if (__result0 == 0) NativeToManagedHardMap.TryRemove(__instance, out _);
                return __result0;
            }
        }

        private static Delegates.Func_int_IntPtr_Guid_IntPtr _QueryInterfaceDelegateInstance
                = _QueryInterfaceDelegateHook;

        /// <summary>
        /// A zero out-pointer gives E_POINTER (0x80004003); otherwise the out slot is cleared to
        /// null and E_NOINTERFACE (0x80004002) is returned for every riid, so no interface pointer
        /// is ever handed out.
        /// </summary>
        private static int _QueryInterfaceDelegateHook(global::System.IntPtr __instance, [MarshalAs(UnmanagedType.LPStruct)] global::System.Guid riid, global::System.IntPtr obj)
        {
            if (obj == global::System.IntPtr.Zero) return unchecked((int)0x80004003);
            Marshal.WriteIntPtr(obj, global::System.IntPtr.Zero);
            return unchecked((int)0x80004002);
        }

        /// <summary>
        /// Two nulls are equal, one null is not, otherwise the native addresses in __Instance are
        /// compared.
        /// </summary>
        public static bool operator == (IExternalDictionaryCallback obj1, IExternalDictionaryCallback obj2)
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

        /// <summary>
        /// Negation of ==, with the same null rules.
        /// </summary>
        public static bool operator !=(IExternalDictionaryCallback obj1, IExternalDictionaryCallback obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// False for null or a non-callback object; otherwise it compares native addresses through
        /// ==.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            var result = obj as IExternalDictionaryCallback;
            return result != null && this == result;
        }

        /// <summary>
        /// Hash of the native address, consistent with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }
}
