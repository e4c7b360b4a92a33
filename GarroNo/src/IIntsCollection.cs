/*
 * Wraps a native list of integers as an abstract managed class, with indexed get/put, count,
 * insert, add, delete and copy operations that a subclass implements. __GetOrCreateInstance turns
 * a native pointer into a wrapper by reusing a live one from the map kept by the IEnumerable base,
 * or by building and registering an IIntsCollectionInternal. Equality and hashing go by the native
 * pointer. Each static hook returns a failure code and leaves its arguments untouched.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace GarroNo
{
	/// <summary>
	/// <para>Do not instantiate directly.</para>
	/// </summary>
	public abstract unsafe partial class IIntsCollection : IEnumerable, IDisposable
	{
		/// <summary>
		/// Mirrors the native object's layout: one pointer-sized slot at offset 0 for the vtable
		/// pointer, which is why the size is fixed at 8 bytes.
		/// </summary>
		[StructLayout(LayoutKind.Explicit, Size = 8)]
		internal struct __Internal
		{
			[FieldOffset(0)]
			internal global::System.IntPtr vfptr_IUnknown;

			/// <summary>
			/// Native entry point bound by its exported symbol; it receives the memory to set up in
			/// __instance and returns an IntPtr.
			/// </summary>
			[SuppressUnmanagedCodeSecurity]
			[DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
				EntryPoint="??0IIntsCollection@@QEAA@XZ")]
			internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

			/// <summary>
			/// Same as ctor but with a second pointer, _0.
			/// </summary>
			[SuppressUnmanagedCodeSecurity]
			[DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
				EntryPoint="??0IIntsCollection@@QEAA@AEBU0@@Z")]
			internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
		}

		public abstract int GetElement(int Index);

		public abstract void PutElement(int Index, int Value);

		public abstract global::GarroNo.IEngine GetApplication();

		public abstract int GetCount();

		public abstract int Item(int Index);

		public abstract void InsertAt(int Value, int Index);

		public abstract void Add(int Value);

		public abstract void DeleteAt(int Index);

		public abstract void DeleteAll();

		public abstract void CopyFrom(global::GarroNo.IIntsCollection From);

		/// <summary>
		/// new hides the IEnumerable member of the same name; the false flag marks a wrapper not
		/// made from a hook, where __CreateInstanceFromHook passes true.
		/// </summary>
		internal static new IIntsCollection __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
		{
			return new IIntsCollectionInternal((void*) native, skipVTables, false);
		}

		internal static new IIntsCollection __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
		{
			return new IIntsCollectionInternal((void*) native, skipVTables, true);
		}

		/// <summary>
		/// Returns null for a zero pointer. The map belongs to the IEnumerable base and is shared
		/// with IRegionsCollection, so an entry is reused only if its target is alive and is an
		/// IIntsCollection; otherwise a new wrapper overwrites the entry. Example: two non-hook
		/// calls with the same pointer return one object, and its __AddrefCallsCount goes from 1 to
		/// 2.
		/// </summary>
		internal static new global::GarroNo.IIntsCollection __GetOrCreateInstance(global::System.IntPtr native,
			bool calledFromHook = false)
		{
			if (native == global::System.IntPtr.Zero)
				return null;
	
			var ret = GarroNo.IEnumerable.NativeToManagedMap.TryGetValue(native, out var result);
			if (ret && result.TryGetTarget(out var result2) && result2 is GarroNo.IIntsCollection)
			{
				// A reuse from a hook returns the wrapper without counting it.
				if (!calledFromHook)
					((IIntsCollection)result2).__AddrefCallsCount++;
				return (IIntsCollection)result2;
			}
	
			var managed = calledFromHook
				? GarroNo.IIntsCollection.__CreateInstanceFromHook(native)
				: GarroNo.IIntsCollection.__CreateInstanceNoHook(native);
			// A fresh wrapper is counted once whether or not it came from a hook.
			managed.__AddrefCallsCount++;
			GarroNo.IEnumerable.__RegisterManagedInstance(native, managed);
			return managed;
		}

		/// <summary>
		/// IndexerName makes other .NET languages see this indexer as a property named Element.
		/// </summary>
		[global::System.Runtime.CompilerServices.IndexerName("Element")]
		public int this[int Index] { get => GetElement(Index); set => PutElement(Index, value); }

		public global::GarroNo.IEngine Application { get => GetApplication(); }

		public int Count { get => GetCount(); }

		#region Virtual table managed to native thunk delegates

		/// <summary>
		/// Every hook in this region ignores its arguments and returns the same negative code,
		/// which by COM's HRESULT rules reports failure, so no Result pointer is written.
		/// </summary>
		private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetEnumeratorDelegateInstance;
		private static int _GetEnumeratorDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
		{
			return -2147467263;
		}

		private static global::GarroNo.Delegates.Func_int_IntPtr_int_intPtr _GetElementDelegateInstance;
		private static int _GetElementDelegateHook(global::System.IntPtr __instance, int Index, int* Result)
		{
			return -2147467263;
		}

		private static global::GarroNo.Delegates.Func_int_IntPtr_int_int _PutElementDelegateInstance;
		private static int _PutElementDelegateHook(global::System.IntPtr __instance, int Index, int Value)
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

		private static global::GarroNo.Delegates.Func_int_IntPtr_int_intPtr _ItemDelegateInstance;
		private static int _ItemDelegateHook(global::System.IntPtr __instance, int Index, int* Result)
		{
			return -2147467263;
		}

		private static global::GarroNo.Delegates.Func_int_IntPtr_int_int _InsertAtDelegateInstance;
		private static int _InsertAtDelegateHook(global::System.IntPtr __instance, int Value, int Index)
		{
			return -2147467263;
		}

		private static global::GarroNo.Delegates.Func_int_IntPtr_int _AddDelegateInstance;
		private static int _AddDelegateHook(global::System.IntPtr __instance, int Value)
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

		private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _CopyFromDelegateInstance;
		private static int _CopyFromDelegateHook(global::System.IntPtr __instance, global::System.IntPtr From)
		{
			return -2147467263;
		}

		private static void*[] __ManagedVTables;
		private static void*[] _Thunks;
		#endregion

		#region Equality and hash code members

		/// <summary>
		/// Casting to object compares references without re-entering this operator: two nulls are
		/// equal, one null is not, otherwise the native pointers decide.
		/// </summary>
		public static bool operator ==(global::GarroNo.IIntsCollection obj1, global::GarroNo.IIntsCollection obj2)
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

		public static bool operator !=(global::GarroNo.IIntsCollection obj1, global::GarroNo.IIntsCollection obj2)
		{
			return !(obj1 == obj2);
		}

		/// <summary>
		/// After the type test the overloaded == decides, so distinct wrappers of one native
		/// pointer count as equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}

			var result = obj as global::GarroNo.IIntsCollection;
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
