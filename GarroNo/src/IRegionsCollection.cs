/*
 * Wraps a native list of IRegion objects as an abstract class with indexed get/put, count, insert,
 * add, delete-at and delete-all, plus the engine reference. __GetOrCreateInstance shares the
 * IEnumerable base's map with other enumerable wrappers, so it reuses an entry only when its live
 * target is an IRegionsCollection. Equality and hashing follow the native pointer. Every static
 * hook returns a failure code and leaves its arguments untouched.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace GarroNo
{
	/// <summary>
	/// <para>Do not instantiate directly.</para>
	/// </summary>
	public abstract unsafe partial class IRegionsCollection : IEnumerable, IDisposable
	{
		/// <summary>
		/// One pointer-sized slot at offset 0 for the native vtable pointer, hence 8 bytes.
		/// </summary>
		[StructLayout(LayoutKind.Explicit, Size = 8)]
		internal struct __Internal
		{
			[FieldOffset(0)]
			internal global::System.IntPtr vfptr_IUnknown;

			/// <summary>
			/// Native entry point bound by exported symbol; cctor below also takes a second
			/// pointer, _0.
			/// </summary>
			[SuppressUnmanagedCodeSecurity]
			[DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
				EntryPoint="??0IRegionsCollection@@QEAA@XZ")]
			internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

			[SuppressUnmanagedCodeSecurity]
			[DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
				EntryPoint="??0IRegionsCollection@@QEAA@AEBU0@@Z")]
			internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
		}

		public abstract global::GarroNo.IRegion GetElement(int Index);

		public abstract void PutElement(int Index, GarroNo.IRegion Value);

		public abstract global::GarroNo.IEngine GetApplication();

		public abstract int GetCount();

		public abstract global::GarroNo.IRegion Item(int Index);

		public abstract void InsertAt(GarroNo.IRegion Value, int Index);

		public abstract void Add(GarroNo.IRegion Value);

		public abstract void DeleteAt(int Index);

		public abstract void DeleteAll();

		/// <summary>
		/// new hides the IEnumerable member of the same name; false marks a wrapper not built from
		/// a hook.
		/// </summary>
		internal static new IRegionsCollection __CreateInstanceNoHook(global::System.IntPtr native,
			bool skipVTables = false)
		{
			return new IRegionsCollectionInternal((void*) native, skipVTables, false);
		}

		internal static new IRegionsCollection __CreateInstanceFromHook(global::System.IntPtr native,
			bool skipVTables = false)
		{
			return new IRegionsCollectionInternal((void*) native, skipVTables, true);
		}

		/// <summary>
		/// Returns null for a zero pointer. Example: pointer P first seen here yields a new
		/// IRegionsCollectionInternal counted at 1; a later non-hook call finds it and raises the
		/// count to 2, while a hook call returns it still at 2. If the entry under P holds a live
		/// wrapper of another type, a new one is built and overwrites it.
		/// </summary>
		internal static new global::GarroNo.IRegionsCollection __GetOrCreateInstance(global::System.IntPtr native,
			bool calledFromHook = false)
		{
			if (native == global::System.IntPtr.Zero)
				return null;
	
			var ret = GarroNo.IEnumerable.NativeToManagedMap.TryGetValue(native, out var result);
			if (ret && result.TryGetTarget(out var result2) && result2 is GarroNo.IRegionsCollection)
			{
				if (!calledFromHook)
					((IRegionsCollection)result2).__AddrefCallsCount++;
				return (IRegionsCollection)result2;
			}
	
			var managed = calledFromHook
				? GarroNo.IRegionsCollection.__CreateInstanceFromHook(native)
				: GarroNo.IRegionsCollection.__CreateInstanceNoHook(native);
			// A fresh wrapper is counted once even when built from a hook.
			managed.__AddrefCallsCount++;
			GarroNo.IEnumerable.__RegisterManagedInstance(native, managed);
			return managed;
		}

		/// <summary>
		/// Elements go in and out as IRegion wrappers through the abstract GetElement and
		/// PutElement; IndexerName shows the indexer to other .NET languages as Element.
		/// </summary>
		[global::System.Runtime.CompilerServices.IndexerName("Element")]
		public global::GarroNo.IRegion this[int Index] { get => GetElement(Index); set => PutElement(Index, value); }

		public global::GarroNo.IEngine Application { get => GetApplication(); }

		public int Count { get => GetCount(); }

		#region Virtual table managed to native thunk delegates
		/// <summary>
		/// Each hook in this region returns one negative code, which by COM's HRESULT rules reports
		/// failure, and writes nothing back.
		/// </summary>
		private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetEnumeratorDelegateInstance;
		private static int _GetEnumeratorDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
		{
			return -2147467263;
		}

		/// <summary>
		/// Region values and results cross this boundary as raw pointers rather than typed
		/// wrappers.
		/// </summary>
		private static global::GarroNo.Delegates.Func_int_IntPtr_int_IntPtr _GetElementDelegateInstance;
		private static int _GetElementDelegateHook(global::System.IntPtr __instance, int Index,
			global::System.IntPtr Result)
		{
			return -2147467263;
		}

		private static global::GarroNo.Delegates.Func_int_IntPtr_int_IntPtr _PutElementDelegateInstance;
		private static int _PutElementDelegateHook(global::System.IntPtr __instance, int Index,
			global::System.IntPtr Value)
		{
			return -2147467263;
		}

		private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
		private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
		{
			return -2147467263;
		}

		private static global::GarroNo.Delegates.Func_int_IntPtr_intPtr _GetCountDelegateInstance;
		private static int _GetCountDelegateHook(global::System.IntPtr __instance, int* Result)
		{
			return -2147467263;
		}

		private static global::GarroNo.Delegates.Func_int_IntPtr_int_IntPtr _ItemDelegateInstance;
		private static int _ItemDelegateHook(global::System.IntPtr __instance, int Index,
			global::System.IntPtr Result)
		{
			return -2147467263;
		}

		/// <summary>
		/// The value pointer comes before the index here, the reverse of PutElement.
		/// </summary>
		private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr_int _InsertAtDelegateInstance;
		private static int _InsertAtDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Value,
			int Index)
		{
			return -2147467263;
		}

		private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _AddDelegateInstance;
		private static int _AddDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Value)
		{
			return -2147467263;
		}

		private static global::GarroNo.Delegates.Func_int_IntPtr_int _DeleteAtDelegateInstance;
		private static int _DeleteAtDelegateHook(global::System.IntPtr __instance, int Index)
		{
			return -2147467263;
		}

		private static global::GarroNo.Delegates.Func_int_IntPtr _DeleteAllDelegateInstance;
		private static int _DeleteAllDelegateHook(global::System.IntPtr __instance)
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
		public static bool operator ==(global::GarroNo.IRegionsCollection obj1, global::GarroNo.IRegionsCollection obj2)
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

		public static bool operator !=(global::GarroNo.IRegionsCollection obj1, global::GarroNo.IRegionsCollection obj2)
		{
			return !(obj1 == obj2);
		}

		/// <summary>
		/// After the type test the overloaded == decides, so separate wrappers of one native list
		/// count as equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}

			var result = obj as global::GarroNo.IRegionsCollection;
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
