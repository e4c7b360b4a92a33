/*
 * Wraps a native settings object for Office conversions as an abstract class with paired Get/Put
 * members for a custom-user switch, user name, password and timeout, plus read-only engine and
 * converter references, each exposed as a property. Unlike the collection wrappers it keeps its
 * own map from native pointer to a weak reference of the wrapper. __GetOrCreateInstance consults
 * that map first and only builds and registers an IOfficeConversionSettingsInternal when no live
 * wrapper is found. The finalizer and Dispose both route into Dispose(bool), and every static hook
 * reports failure.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace GarroNo
{
	/// <summary>
	/// <para>Do not instantiate directly.</para>
	/// </summary>
	public abstract unsafe partial class IOfficeConversionSettings : IDisposable
	{
		/// <summary>
		/// A single pointer-sized slot at offset 0 for the native vtable pointer, hence 8 bytes.
		/// </summary>
		[StructLayout(LayoutKind.Explicit, Size = 8)]
		internal struct __Internal
		{
			[FieldOffset(0)]
			internal global::System.IntPtr vfptr_IUnknown;

			/// <summary>
			/// Native entry point bound by exported symbol; cctor below takes a second pointer, _0,
			/// as well.
			/// </summary>
			[SuppressUnmanagedCodeSecurity]
			[DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
				EntryPoint="??0IOfficeConversionSettings@@QEAA@XZ")]
			internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

			[SuppressUnmanagedCodeSecurity]
			[DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
				EntryPoint="??0IOfficeConversionSettings@@QEAA@AEBU0@@Z")]
			internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance,
				global::System.IntPtr _0);
		}

		public abstract global::GarroNo.IEngine GetApplication();

		/// <summary>
		/// <para>Returns reference to an IOfficeConverters interface.</para>
		/// </summary>
		public abstract global::GarroNo.IOfficeConverters GetOfficeConverters();

		/// <summary>
		/// <para>Determines where to use custom user details when performing SavePagesAsPDF and
		/// related operations.</para>
		/// </summary>
		public abstract void PutUseMsOfficeCustomUser(bool Value);

		public abstract bool GetUseMsOfficeCustomUser();

		/// <summary>
		/// <para>Gets/Sets the custom user name for performing SavePagesAsPDF and related operations.</para>
		/// </summary>
		public abstract void PutMsOfficeUserName(string Value);

		public abstract string GetMsOfficeUserName();

		/// <summary>
		/// <para>Gets/Sets the custom password for performing SavePagesAsPDF and related operations.</para>
		/// </summary>
		public abstract void PutMsOfficePassword(string Value);

		public abstract string GetMsOfficePassword();

		/// <summary>
		/// <para>Sets the length of the timeout period for Microsoft Office conversions in seconds.</para>
		/// </summary>
		public abstract void PutTimeout(int Value);

		public abstract int GetTimeout();

		/// <summary>
		/// Weak references let a wrapper be collected while still listed; a dead entry fails
		/// TryGetTarget and is overwritten by the next registration. ConcurrentDictionary lets
		/// lookups and registration run from several threads.
		/// </summary>
		internal readonly static global::System.Collections.Concurrent.ConcurrentDictionary<global::System.IntPtr,
			global::System.WeakReference<GarroNo.IOfficeConversionSettings>> NativeToManagedMap = new
			global::System.Collections.Concurrent.ConcurrentDictionary<global::System.IntPtr,
			global::System.WeakReference<GarroNo.IOfficeConversionSettings>>();

		/// <summary>
		/// The native pointer this wrapper stands for; it keys NativeToManagedMap and alone decides
		/// equality and hashing.
		/// </summary>
		internal global::System.IntPtr __Instance { get; private protected set; }

		private protected int __PointerAdjustment;
		private protected void*[] __OriginalVTables;

		internal static global::GarroNo.IOfficeConversionSettings __CreateInstanceNoHook(global::System.IntPtr native,
			bool skipVTables = false)
		{
			return new IOfficeConversionSettingsInternal((void*) native, skipVTables, false);
		}

		internal static global::GarroNo.IOfficeConversionSettings __CreateInstanceFromHook(global::System.IntPtr native,
			bool skipVTables = false)
		{
			return new IOfficeConversionSettingsInternal((void*) native, skipVTables, true);
		}

		/// <summary>
		/// Returns null for a zero pointer. A live wrapper in the map is returned as is and counted
		/// only when not reached from a hook; otherwise a new one is created, counted once even
		/// from a hook, and stored, replacing any dead entry. Example: first call with pointer P
		/// gives count 1, a second non-hook call returns the same object with count 2.
		/// </summary>
		internal static global::GarroNo.IOfficeConversionSettings __GetOrCreateInstance(global::System.IntPtr native,
			bool calledFromHook = false)
		{
			if (native == global::System.IntPtr.Zero)
				return null;
	
			var ret = GarroNo.IOfficeConversionSettings.NativeToManagedMap.TryGetValue(native, out var result);
			if (ret && result.TryGetTarget(out var result2))
			{
				if (!calledFromHook)
					result2.__AddrefCallsCount++;
				return result2;
			}

			var managed = calledFromHook
				? GarroNo.IOfficeConversionSettings.__CreateInstanceFromHook(native)
				: GarroNo.IOfficeConversionSettings.__CreateInstanceNoHook(native);
			managed.__AddrefCallsCount++;
			GarroNo.IOfficeConversionSettings.__RegisterManagedInstance(native, managed);
			return managed;
		}

		/// <summary>
		/// Indexer assignment adds or overwrites, so registering one pointer twice keeps only the
		/// latest wrapper.
		/// </summary>
		internal static void __RegisterManagedInstance(global::System.IntPtr native,
			GarroNo.IOfficeConversionSettings @managed)
		{
			GarroNo.IOfficeConversionSettings.NativeToManagedMap[native] =
				new System.WeakReference<GarroNo.IOfficeConversionSettings>(@managed);
		}

		/// <summary>
		/// Removes the entry keyed by this wrapper's __Instance, not by the native argument; an
		/// absent key just makes TryRemove return false.
		/// </summary>
		internal void __UnregisterManagedInstance(global::System.IntPtr native)
		{
			GarroNo.IOfficeConversionSettings.NativeToManagedMap.TryRemove(__Instance,
				out System.WeakReference<GarroNo.IOfficeConversionSettings> r);
		}

		private protected bool __ownsNativeInstance;

		/// <summary>
		/// Counts how often __GetOrCreateInstance has handed out this wrapper; volatile so each
		/// read sees the latest written value.
		/// </summary>
		protected volatile uint __AddrefCallsCount = 0;
		/// <summary>
		/// Runs only when Dispose() was not called, passing false to mark the finalizer path.
		/// </summary>
		~IOfficeConversionSettings()
		{
			Dispose(false);
		}

		/// <summary>
		/// SuppressFinalize after disposal keeps the finalizer from later calling Dispose(false) as
		/// well.
		/// </summary>
		public void Dispose()
		{
			Dispose(disposing: true);
			System.GC.SuppressFinalize(this);
		}

		public global::GarroNo.IEngine Application { get => GetApplication(); }

		public global::GarroNo.IOfficeConverters OfficeConverters { get => GetOfficeConverters(); }

		/// <summary>
		/// Each property reads and writes through its abstract Get/Put pair, so every access
		/// reaches the implementing subclass and nothing is cached here.
		/// </summary>
		public bool UseMsOfficeCustomUser
		{
			get => GetUseMsOfficeCustomUser();
			set => PutUseMsOfficeCustomUser(value);
		}

		public string MsOfficeUserName { get => GetMsOfficeUserName(); set => PutMsOfficeUserName(value); }

		public string MsOfficePassword { get => GetMsOfficePassword(); set => PutMsOfficePassword(value); }

		public int Timeout { get => GetTimeout(); set => PutTimeout(value); }

		#region Virtual table managed to native thunk delegates
		/// <summary>
		/// Each hook in this region ignores its arguments and returns one negative code, which by
		/// COM's HRESULT rules reports failure, so no Result is written.
		/// </summary>
		private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
		private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
		{
			return -2147467263;
		}

		private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetOfficeConvertersDelegateInstance;
		private static int _GetOfficeConvertersDelegateHook(global::System.IntPtr __instance,
			global::System.IntPtr Result)
		{
			return -2147467263;
		}

		/// <summary>
		/// The boolean setting crosses this boundary as a 16-bit short, and its getter fills a
		/// short pointer.
		/// </summary>
		private static global::GarroNo.Delegates.Func_int_IntPtr_short _PutUseMsOfficeCustomUserDelegateInstance;
		private static int _PutUseMsOfficeCustomUserDelegateHook(global::System.IntPtr __instance, short Value)
		{
			return -2147467263;
		}

		private static global::GarroNo.Delegates.Func_int_IntPtr_shortPtr _GetUseMsOfficeCustomUserDelegateInstance;
		private static int _GetUseMsOfficeCustomUserDelegateHook(global::System.IntPtr __instance, short* Result)
		{
			return -2147467263;
		}

		/// <summary>
		/// String values arrive as managed strings; the matching getters take a ref string for the
		/// result.
		/// </summary>
		private static global::GarroNo.Delegates.Func_int_IntPtr_charPtr _PutMsOfficeUserNameDelegateInstance;
		private static int _PutMsOfficeUserNameDelegateHook(global::System.IntPtr __instance,
			string Value)
		{
			return -2147467263;
		}

		private static global::GarroNo.Delegates.Func_int_IntPtr_charPtrPtr _GetMsOfficeUserNameDelegateInstance;
		private static int _GetMsOfficeUserNameDelegateHook(global::System.IntPtr __instance,
			ref string Result)
		{
			return -2147467263;
		}

		private static global::GarroNo.Delegates.Func_int_IntPtr_charPtr _PutMsOfficePasswordDelegateInstance;
		private static int _PutMsOfficePasswordDelegateHook(global::System.IntPtr __instance,
			string Value)
		{
			return -2147467263;
		}

		private static global::GarroNo.Delegates.Func_int_IntPtr_charPtrPtr _GetMsOfficePasswordDelegateInstance;
		private static int _GetMsOfficePasswordDelegateHook(global::System.IntPtr __instance,
			ref string Result)
		{
			return -2147467263;
		}

		private static global::GarroNo.Delegates.Func_int_IntPtr_int _PutTimeoutDelegateInstance;
		private static int _PutTimeoutDelegateHook(global::System.IntPtr __instance, int Value)
		{
			return -2147467263;
		}

		private static global::GarroNo.Delegates.Func_int_IntPtr_intPtr _GetTimeoutDelegateInstance;
		private static int _GetTimeoutDelegateHook(global::System.IntPtr __instance, int* Result)
		{
			return -2147467263;
		}

		private static void*[] __ManagedVTables;
		private static void*[] _Thunks;
		#endregion

		#region Equality and hash code members

		/// <summary>
		/// Casting to object avoids re-entering this operator; two nulls are equal, one null is
		/// not, otherwise the native pointers decide.
		/// </summary>
		public static bool operator ==(global::GarroNo.IOfficeConversionSettings obj1,
			global::GarroNo.IOfficeConversionSettings obj2)
		{
			if ((object)obj1 == null && (object)obj2 == null)
			{
				return true;
			}

			if ((object)obj1 == null || (object)obj2 == null)
			{
				return false;
			}

			return obj1.__Instance == obj2.__Instance;
		}

		public static bool operator !=(global::GarroNo.IOfficeConversionSettings obj1,
			global::GarroNo.IOfficeConversionSettings obj2)
		{
			return !(obj1 == obj2);
		}

		/// <summary>
		/// After the type test the overloaded == decides, so separate wrappers of one native object
		/// count as equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}

			var result = obj as global::GarroNo.IOfficeConversionSettings;
			return result != null && result == this;
		}

		/// <summary>
		/// Hashes the native pointer so that wrappers equal under == share a hash code.
		/// </summary>
		public override int GetHashCode()
		{
			return __Instance.GetHashCode();
		}

		#endregion
	}
}
